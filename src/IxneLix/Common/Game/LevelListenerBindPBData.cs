/*
 * Self-registering listener base like LevelListener that also wraps its config data as a
 * PBDataHandler; LevelController.Inst must exist when it is constructed, and every hook defaults
 * to doing nothing.
 */
namespace IxneLix.Common.Game
{
    public abstract class LevelListenerBindPBData<TPBData> : PBDataHandler<TPBData>, ILevelListener
    {
        public LevelListenerBindPBData(TPBData data) : base(data)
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
