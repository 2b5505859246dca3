/*
 * Defines two cleanup calls: clearing bindings and a destroy hook.
 */
namespace IxneLix.Common.Game
{
    public interface ISingletonDestroyOnLoad
    {
        void ClearBinder();

        void OnDestroy();
    }

}
