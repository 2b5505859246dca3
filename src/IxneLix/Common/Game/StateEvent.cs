/*
 * Declares a parameterless void callback type for state notifications.
 */
namespace IxneLix.Common.Game
{
    public delegate void StateEvent();
}
