/*
 * Base listener that registers itself with LevelController.Inst when constructed, so that instance
 * must already exist; every lifecycle hook is an empty virtual meant to be overridden.
 */
namespace IxneLix.Common.Game
{
    public abstract class LevelListener : ILevelListener
    {
        public LevelListener()
        {
            LevelController.Inst.Add(this);
        }

        public virtual void Setup()
        {
        }

        public virtual void Pause()
        {
        }

        public virtual void Resume()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }
    }
}
