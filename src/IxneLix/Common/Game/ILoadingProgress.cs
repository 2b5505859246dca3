/*
 * Defines a loader's finished check, float percent and activation call.
 */
namespace IxneLix.Common.Game
{
    public interface ILoadingProgress
    {
        bool IsFinished();
        float GetPercent();
        void Active();
    }

}
