/*
 * Animates the camera size toward a target over a set time, changing it by a fixed rate each frame
 * until it reaches the target.
 */
using BehaviorDesigner.Runtime.Tasks;
using IxneLix.Common.Utility;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class ScaleCamera : PersistentAction
    {
        [Tooltip("相机目标缩放值")]
        public SharedFloat _cameraSize;
        [Tooltip("缩放动画时间")]
        public SharedFloat _scaleTime;
        [Tooltip("缩放速度")]
        public SharedFloat _scaleSpeed;

        private float scaleDelta;
        private float startTime;
        private bool immediately;


        public override void OnStartAction()
        {
            // Rate in size per second: size 10, target 6 and time 2 give 2, so each frame
            // subtracts 2 × deltaTime and the size falls; a target above the size gives a negative
            // rate, and the size grows.
            scaleDelta = (MonoBehaviourSingle<CameraController>.instance.CameraSize - _cameraSize.Value) / _scaleTime.Value;
            startTime = Time.realtimeSinceStartup;
            Debug.LogError(scaleDelta);
            // A zero time makes OnUpdateAction snap the size to the target in one tick instead of
            // stepping.
            immediately = _scaleTime.Value == 0;
        }

        public override TaskStatus OnUpdateAction()
        {
            if (immediately)
            {
                MonoBehaviourSingle<CameraController>.instance.CameraSize = _cameraSize.Value;
                return TaskStatus.Success;
            }
            
            if (Mathf.Abs(MonoBehaviourSingle<CameraController>.instance.CameraSize - _cameraSize.Value) >= 0.05f)
            {
                var step = scaleDelta * Time.deltaTime;
                // When one more step would reach or pass the target, the size is set exactly to
                // it, so it never overshoots.
                if (Mathf.Abs(step) >= Mathf.Abs(MonoBehaviourSingle<CameraController>.instance.CameraSize - _cameraSize.Value))
                {
                    MonoBehaviourSingle<CameraController>.instance.CameraSize = _cameraSize.Value;
                    return TaskStatus.Success;
                }
                MonoBehaviourSingle<CameraController>.instance.CameraSize -= step;
                Debug.LogError(MonoBehaviourSingle<CameraController>.instance.CameraSize - _cameraSize.Value);
                return TaskStatus.Running;
            }
            else
            {
                return TaskStatus.Success;
            }
        }

        public override void PreExport()
        {
        }
    }
}
