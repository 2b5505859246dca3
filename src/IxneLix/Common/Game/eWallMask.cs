/*
 * Gives one bit per side; Hor is 10, Vel is 5 and All is 15.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// 墙壁标记
    /// </summary>
    public enum eWallMask
    {
        Top = 1 << 0,
        Right = 1 << 1,
        Bottom = 1 << 2,
        Left = 1 << 3,
        Hor = Left | Right,
        Vel = Top | Bottom,
        All = Hor | Vel
    }
}
