/*
 * Succeeds once the configured number of seconds has passed since the action started. Time is
 * measured with Time.realtimeSinceStartup, so the delay ignores the game's time scale.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class Delay : PersistentAction
    {
        [Tooltip("延迟时间")]
        public SharedFloat _time;

        private float _t0;

        public override void OnAwake()
        {

        }

        public override bool IsSaveOnFinish
        {
            get { return true; }
        }

        public override void OnStartAction()
        {
            _t0 = Time.realtimeSinceStartup;
            // Zero or negative times are replaced with float.Epsilon so the division below stays
            // defined; such a delay finishes as soon as any real time has passed.
            if (_time.Value < float.Epsilon)
                _time = float.Epsilon;
        }

        public override TaskStatus OnUpdateAction()
        {
            // Fraction of the delay that has elapsed; for example, 1.5 s after start with _time 2
            // gives 0.75, which is still Running.
            float rate = (Time.realtimeSinceStartup - _t0) / _time.Value;
            if(rate >= 1f)
                return TaskStatus.Success;
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {

        }

        public override void PreExport()
        {

        }
    }
}
