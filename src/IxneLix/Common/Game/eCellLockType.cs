/*
 * Lists three lock kinds, numbered 0 to 2 in declaration order.
 */
namespace IxneLix.Common.Game
{
    public enum eCellLockType
    {
        Swap,
        Matching,
        Bonus,
    }

}
