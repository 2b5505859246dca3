/*
 * None is -1 and has two aliases, so Pause starts at 0 and COUNT equals 10 states.
 */
namespace IxneLix.Common.Game
{
    public enum eCellState
    {
        None = -1,
        Init = None,
        Initial = None,
        Pause,
        Wait,
        InFilling,
        InFillEnd,
        Filled,
        JudgeFalling,
        Swap,
        Lock,
        FixedLock,
        SpawnBonus,

        COUNT
    }

}
