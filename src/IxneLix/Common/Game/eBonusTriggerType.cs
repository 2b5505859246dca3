namespace IxneLix.Common.Game
{
    public enum eBonusTriggerType
    {
        None,
        Swap,
        Kite,
        Bomb,
        HRocket,
        VRocket,
        Rainbow,
        KiteFly,
        KiteFlyTake
    }

}
