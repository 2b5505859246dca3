/*
 * Exposes only a parameterless Remove, so the index alone is enough to drop its entry.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// 删除FrameAction操作
    /// </summary>
    public interface IFrameActionIndex
    {
        void Remove();     
    }

}
