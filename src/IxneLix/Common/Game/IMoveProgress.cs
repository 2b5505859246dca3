/*
 * Defines a settable float completion and done flag; ICellFallingProcess extends it.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// 移动数据
    /// </summary>
    public interface IMoveProgress
    {
        float CompletedPercent { get; set; }
        bool IsCompleted { get; set; }
    }

}
