/*
 * Lists match shapes from three-in-a-row up to five with extras; the trailing Count equals 9, the
 * number of shapes.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// 爆炸类型
    /// </summary>
    public enum eBonusFormationType
    {
        //3消
        Match3,
        
        //四连
        Match4Square,
        Match4SquareWithExtra1,
        Match4,

        //5连
        Match5T,
        Match5L,
        Match5LWithExtra1,
        Match5,
        Match5WithExtra2,

        Count
    }

}
