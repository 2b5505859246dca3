/*
 * Lists UI lifecycle states from None at 0 through WaitForClose at 5.
 */
namespace IxneLix.Common.Game
{
    public enum eUIState
    {
        None,
        Closed,
        Opening,
        Opened,
        Closing,
        WaitForClose
    }

}
