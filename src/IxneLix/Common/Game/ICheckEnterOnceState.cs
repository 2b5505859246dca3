/*
 * Exposes one settable Entered flag that records whether a state has been entered.
 */
namespace IxneLix.Common.Game
{
    public interface ICheckEnterOnceState
    {
        bool Entered { get; set; }
    }

}
