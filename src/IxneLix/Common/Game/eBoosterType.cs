/*
 * Lists boosters with None at 0; COUNT is 6 and counts None as well.
 */
namespace IxneLix.Common.Game
{
    public enum eBoosterType
    {
        None,

        #region Front Boosters
        Hammer,
        HeavyHammer,
        Front_RocketBomb,
        Front_Rainbow,
        Front_Add3Steps,
        #endregion

        COUNT
    }
}
