/*
 * eSwapFlag gives BeSwap and Swap separate bits, 1 and 2. eSwapType names each pairing of Rainbow,
 * Bomb, HRocket, VRocket, Kite and Normal once, 6+5+4+3+2+1 = 21 members, and then
 * Bonus_DoubleClick at 21.
 */
namespace IxneLix.Common.Game
{
    public enum eSwapFlag
    {
        BeSwap = 1 << 0,
        Swap = 1 << 1,
    }

    public enum eSwapType
    {
        Rainbow_Rainbow,
        Rainbow_Bomb,
        Rainbow_HRocket,
        Rainbow_VRocket,
        Rainbow_Kite,
        Rainbow_Normal,
        Bomb_Bomb,
        Bomb_HRocket,
        Bomb_VRocket,
        Bomb_Kite,
        Bomb_Normal,
        HRocket_HRocket,
        HRocket_VRocket,
        HRocket_Kite,
        HRocket_Normal,
        VRocket_VRocket,
        VRocket_Kite,
        VRocket_Normal,
        Kite_Kite,
        Kite_Normal,
        Normal_Normal,

        Bonus_DoubleClick,
    }

}
