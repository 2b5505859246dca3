/*
 * Pans the camera to a navigation point, changes the CameraController's size, or does both, and
 * succeeds when every requested change has finished. OnStartAction captures the start values,
 * targets and timings. OnUpdateAction picks a branch from the two flags. It then drives Move,
 * which interpolates position over real time, and Scale, which steps the size by a fixed rate per
 * frame. A zero move or scale time applies that change at once. If neither flag is set, or a
 * requested pan has no valid point, the task stays Running.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Utility;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class MoveCamera : PersistentAction
    {
        [Tooltip("移动相机")]
        public SharedBool _move;

        /// <summary>
        /// 目标虚拟点ID?
        /// </summary>
        [Tooltip("相机目标虚拟点ID")]
        public SharedInt _viewNavId;

        [Tooltip("平移时间  0是瞬间移动")]
        public SharedFloat _moveTime;

        [Tooltip("缩放相机")]
        public SharedBool _scale;

        [Tooltip("相机目标缩放值 范围 3 - 5  3最近  5最远")]
        public SharedFloat _scaleSize;

        [Tooltip("缩放动画时间")]
        public SharedFloat _scaleTime;

        /// <summary>
        /// Real-time moment the pan started; Move measures elapsed time from it.
        /// </summary>
        private float _t0;

        private Vector3 _startPos;

        private Vector3 _destPos;

        /// <summary>
        /// True only when a pan was requested, the camera exists and the nav point was found; every
        /// pan branch waits on it.
        /// </summary>
        private bool _valid;

        private Camera _cam;
        /// <summary>
        /// Signed size change per second, positive when shrinking toward a smaller target; for
        /// example, size 5 to 3 over 2 s gives 1 per second.
        /// </summary>
        private float scaleDelta;
        private float startTime;
        /// <summary>
        /// Set when _scaleTime is 0, which makes updates snap the size instead of calling Scale.
        /// </summary>
        private bool immediately;

        public override void OnAwake()
        {

        }

        public override bool IsSaveOnFinish
        {
            get { return true; }
        }

        public override void OnStartAction()
        {
            _valid = false;
            _cam = CameraController.camera;
            if (_cam != null && _move.Value)
            {
                Transform point = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(_viewNavId.Value);
                if (null != point)
                {
                    _valid = true;

                    _startPos = _cam.transform.position;
                    _destPos = point.position;
                    // The target's z is forced to 0, so Move also interpolates the camera's z from
                    // its current value toward 0.
                    _destPos.z = 0f;

                    // With zero time the camera jumps straight to the point, and the pan branches
                    // then count it as done without calling Move.
                    if (_moveTime.Value == 0f)
                    {
                        _cam.transform.position = _destPos;
                    }
                    else
                    {
                        _t0 = Time.realtimeSinceStartup;

                        // Only negative times reach this point; clamping them to float.Epsilon
                        // keeps Move's division positive, so the pan completes on the next update.
                        if (_moveTime.Value < float.Epsilon)
                            _moveTime = float.Epsilon;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("NavPoint {0} is null", _viewNavId.Value));
                }
            }

            if (_scale.Value)
            {
                // The rate is based on the size at start; Scale subtracts rate times deltaTime
                // each frame, so the change takes about _scaleTime seconds of game time.
                scaleDelta = (MonoBehaviourSingle<CameraController>.instance.CameraSize-_scaleSize.Value) / _scaleTime.Value;
                startTime = Time.realtimeSinceStartup;

                if (_scaleTime.Value == 0)
                {
                    immediately = true;
                }
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            // The branch depends on which changes were requested, and each branch succeeds only
            // when all of its changes are done.
            if (_move.Value && !_scale.Value)
            {
                // A missing camera or nav point leaves a move-only task Running.
                if (!_valid)
                    return TaskStatus.Running;
                else if (_moveTime.Value == 0f)
                    return TaskStatus.Success;
                else
                {
                    if (Move())
                        return TaskStatus.Success;
                    return TaskStatus.Running;
                }

            }
            else if (!_move.Value && _scale.Value)
            {
                // Snaps to the target size on the first update when the scale time was zero.
                if (immediately)
                {
                    MonoBehaviourSingle<CameraController>.instance.CameraSize = _scaleSize.Value;
                    return TaskStatus.Success;
                }
                if (Scale())
                {
                    return TaskStatus.Success;
                }
                return TaskStatus.Running;
            }
            else if (_move.Value && _scale.Value)
            {
                if (!_valid)
                {
                    Debug.LogError("错误错误");
                    return TaskStatus.Running;
                }
                // flag tracks the pan and flag2 the scale. Both are re-evaluated on every tick, so
                // a part that has finished is reapplied at its end value until the other part
                // finishes.
                bool flag = false;
                bool flag2 = false;
                if (_moveTime.Value == 0f)
                {
                    flag = true;
                }
                else
                {
                    flag = Move();
                }
                if (immediately)
                {
                    MonoBehaviourSingle<CameraController>.instance.CameraSize = _scaleSize.Value;
                    flag2 = true;
                }
                else
                {
                    flag2 = Scale();
                }

                if (flag && flag2)
                {
                    return TaskStatus.Success;
                }
                return TaskStatus.Running;

            }
            else
            {
                Debug.LogError("未选择移动或缩放");
                return TaskStatus.Running;
            }
        }
        /// <summary>
        /// Lerps the position by the fraction of elapsed real time over _moveTime, clamping at 1 so
        /// the camera lands exactly on the target, and returns true on that frame; for example, 0.5
        /// s into a 2 s pan puts the camera a quarter of the way.
        /// </summary>
        public bool Move() {
            float rate = (Time.realtimeSinceStartup - _t0) / _moveTime.Value;

            bool b = false;
            if (rate >= 1f)
            {
                rate = 1f;
                b = true;
            }

            _cam.transform.position = Vector3.Lerp(_startPos, _destPos, rate);
            return b;
        }
        /// <summary>
        /// Steps the size toward the target by scaleDelta times this frame's deltaTime. When the
        /// remaining gap is under 0.05, or no larger than the step, it snaps to the target and
        /// reports done, which prevents overshoot. For example, a size of 3.04 with target 3 snaps
        /// at once.
        /// </summary>
        public bool Scale() {
            bool flag = false;
            float remain = MonoBehaviourSingle<CameraController>.instance.CameraSize - _scaleSize.Value;
            float step = scaleDelta * Time.deltaTime;
            if (Mathf.Abs(remain) >= 0.05f && Mathf.Abs(remain) > Mathf.Abs(step))
            {
                MonoBehaviourSingle<CameraController>.instance.CameraSize -= step;
            }
            else {
                MonoBehaviourSingle<CameraController>.instance.CameraSize = _scaleSize.Value;
                flag = true;
            }
            
            return flag;
        }

        public override void OnEnd()
        {

        }

        public override void PreExport()
        {

        }
    }
}
