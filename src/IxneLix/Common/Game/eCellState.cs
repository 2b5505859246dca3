namespace IxneLix.Common.Game
{
    public enum eCellState
    {
        None = -1,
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
