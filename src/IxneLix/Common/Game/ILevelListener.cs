/*
 * Defines five level lifecycle calls; ICellChip extends it, so every chip receives them.
 */
namespace IxneLix.Common.Game
{
    public interface ILevelListener
    {
        void Setup();
        void Start();
        void Pause();
        void Resume();
        void Stop();

    }

}
