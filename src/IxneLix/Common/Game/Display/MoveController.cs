/*
 * Moves a Transform from BeginPos to DestPos, either over a number of fixed frames or by following
 * an external IMoveProgress. Tick must be called regularly and writes the position on each call
 * until the move pauses. Both MoveTo overloads and ImmediatelyMoveTo first kill any DOTween tweens
 * on the Transform, so the two animation systems never fight.
 */
using DG.Tweening;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class MoveController
    {
        public int BeginFrame;
        public int DueFrame;
        public Vector3 BeginPos;
        public Vector3 DestPos;
        public Transform Transform;
        public IMoveProgress MoveProgress;

        public bool Paused
        {
            get { return _paused; }
            set { _paused = value; }
        }

        public void ImmediatelyMoveTo(Vector3 destPos)
        {
            Transform.DOKill();
            DestPos = destPos;
            Transform.position = destPos;
            _paused = true;
        }

        /// <summary>
        /// MoveProgress is cleared so that Tick uses frame timing. A dueFrame of zero or less snaps
        /// to the destination at once, which also keeps Tick from dividing by a zero duration.
        /// </summary>
        public void MoveTo(int dueFrame, Vector3 destPos)
        {
            Transform.DOKill();
            _paused = false;
            MoveProgress = null;
            BeginFrame = FrameSchedule.Inst.FrameCount;
            DueFrame = dueFrame;
            BeginPos = Transform.position;
            DestPos = destPos;
            if (DueFrame <= 0)
            {
                Transform.position = DestPos;
                _paused = true;
            }
        }

        public void MoveTo(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
        {
            Transform.DOKill();
            _paused = false;
            MoveProgress = moveProgress;
            BeginPos = beginPos;
            DestPos = destPos;
        }

        public void Tick()
        {
            if (_paused)
                return;
            // When a progress source is set, it alone decides the position, and this path never
            // pauses by itself.
            if (MoveProgress != null)
            {
                Transform.position = Vector3.Lerp(BeginPos, DestPos, MoveProgress.CompletedPercent);
                return;
            }

            var passedFrame = FrameSchedule.Inst.FrameCount - BeginFrame;
            // Whole fixed frames, plus the time since the last fixed step, give smooth motion
            // between physics ticks. Example: 5 frames at 0.02 s plus 0.01 s gives 0.11 s; with
            // DueFrame 10 the duration is 0.2 s, so t is 0.55.
            var passedTime = passedFrame * Time.fixedDeltaTime + Time.time - Time.fixedTime;
            var dueTime = DueFrame * Time.fixedDeltaTime;
            var t = passedTime / dueTime;
            // Past the end, the position is clamped to DestPos and the move pauses, so later Ticks
            // do nothing.
            if (t > 1f)
            {
                _paused = true;
                t = 1f;
            }

            Transform.position = Vector3.Lerp(BeginPos, DestPos, t);
        }

        public void Destroy()
        { }

        private bool _paused;
    }
}
