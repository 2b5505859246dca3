/*
 * Lists trigger sources; Base aliases None at 0, so Swap is 1.
 */
namespace IxneLix.Common.Game
{
    public enum eBonusTriggerType
    {
        None,
        Base = None,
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
