/*
 * Empty abstract base type that declares no members.
 */
namespace IxneLix.Common.Game.UI
{
    public abstract class Controller
    {
    }
}
