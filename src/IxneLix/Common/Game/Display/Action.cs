/*
 * Runs display actions one after another on a shared frame schedule. Instant actions do their work
 * in Start and are dropped at once. Due actions stay current and are ticked each fixed step until
 * their frame count is reached. ActionQueue starts an action at once when it is idle, otherwise it
 * queues it; FixedUpdate advances the queue and Update feeds render-frame callbacks. Initialize
 * must be called to hook the queue into FrameSchedule before anything advances, and Destroy
 * unhooks it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public abstract class Action
    {
        public abstract void Start();
        public abstract void Terminate();
    }

    public abstract class DueAction : Action
    {
        public abstract bool CheckEndEveryFrame();

        /// <summary>
        /// Decides where ActionQueue calls Update. True means its display Update; false means its
        /// FixedUpdate, just before the end check.
        /// </summary>
        public virtual bool RunInUpdate()
        {
            return true;
        }
        public virtual void Update() { }
    }

    public abstract class FrameDueAction : DueAction
    {
        protected int _pastFrame;
        protected int _dueFrame;
        public FrameDueAction()
        {
            _pastFrame = 0;
            _dueFrame = 0;
        }

        /// <summary>
        /// Counts calls, so the action ends on the dueFrame-th fixed step. With dueFrame 3 the
        /// count goes 1, 2, 3 and returns true on the third; dueFrame 0 or 1 ends on the first.
        /// </summary>
        public override bool CheckEndEveryFrame()
        {
            ++_pastFrame;
            return _pastFrame >= _dueFrame;
        }
    }

    public class CallbackAction : Action
    {
        System.Action _callback;

        public CallbackAction(System.Action callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// The callback runs once here. As a plain Action it is never kept as current, so the queue
        /// moves straight on.
        /// </summary>
        public override void Start()
        {
            if (_callback != null)
                _callback();
        }

        public override void Terminate()
        {

        }
    }

    public class CallbackDueAction : FrameDueAction
    {
        /// <summary>
        /// At most one of these two callbacks is set, chosen by the constructor overload, and it
        /// decides both RunInUpdate and which branch Update takes.
        /// </summary>
        Action<int, int> _callbackInFixedUpdate;
        Action<float, float> _callbackInUpdate;
        float _dueTime;
        int _beginFrame;
        public CallbackDueAction(int dueFrame, Action<int, int> callback)
        {
            _dueFrame = dueFrame;
            _callbackInFixedUpdate = callback;
            _callbackInUpdate = null;
            _dueTime = 0;
        }

        public CallbackDueAction(int dueFrame, Action<float, float> callback)
        {
            _dueFrame = dueFrame;
            _callbackInFixedUpdate = null;
            _callbackInUpdate = callback;
            // Due time in seconds for the render-frame callback; 10 frames at a fixedDeltaTime of
            // 0.02 gives 0.2.
            _dueTime = _dueFrame * UnityEngine.Time.fixedDeltaTime;
        }

        public override void Start()
        {
            _beginFrame = FrameSchedule.Inst.FrameCount;
        }

        public override bool RunInUpdate()
        {
            return _callbackInUpdate != null;
        }

        public override void Update()
        {
            if (_callbackInFixedUpdate != null)
            {
                // In fixed mode the callback sees the count before this step's increment, so with
                // dueFrame 3 it is called with 0, 1 and 2.
                _callbackInFixedUpdate(_pastFrame, _dueFrame);
            }
            else if (_callbackInUpdate != null)
            {
                int newPast = FrameSchedule.Inst.FrameCount - _beginFrame;
                // Seconds since Start, smoothed between fixed steps: whole scheduled frames times
                // fixedDeltaTime, plus how far Time.time has run past Time.fixedTime. For example,
                // 4 frames at 0.02 plus 0.005 gives 0.085.
                float delta = newPast * UnityEngine.Time.fixedDeltaTime + (UnityEngine.Time.time - UnityEngine.Time.fixedTime);
                _callbackInUpdate(delta, _dueTime);
            }
        }

        public override void Terminate()
        {

        }
    }

    /// <summary>
    /// Does nothing but hold the queue for dueFrame fixed steps; the PushDelay overloads put one in
    /// front of the real action.
    /// </summary>
    public class EmptyAction : FrameDueAction
    {
        public EmptyAction(int dueFrame)
        {
            _dueFrame = dueFrame;
        }

        public override void Start()
        {

        }

        public override void Terminate()
        {

        }
    }

    public class ActionQueue : IxneLix.Common.Game.ILinkedListNode<ActionQueue>
    {
        protected Queue<Action> _queuedActions;
        protected Action _action;

        IFrameActionIndex _fixedUpdateIdx;
        IFrameActionIndex _udpateIdx;

        public ActionQueue()
        {
            // By default the queue destroys itself, unhooking from the schedule, on the first
            // fixed step that finds nothing left to run.
            DestroyOnExcutedActions = true;
            _queuedActions = new Queue<Action>();
            _action = null;
        }

        public LinkedListNode<ActionQueue> Node { get; set; }
        public LinkedListNode<ActionQueue> NodeEx { get; set; }

        public bool DestroyOnExcutedActions { get; set; }

        public void Initialize()
        {
            _fixedUpdateIdx = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, FixedUpdate, -1);
            _udpateIdx = FrameSchedule.Inst.RegisterDisplayAction(Update);
        }

        public void Destroy()
        {
            Terminate();
            if (_fixedUpdateIdx != null)
            {
                _fixedUpdateIdx.Remove();
            }
            if (_udpateIdx != null)
            {
                _udpateIdx.Remove();
            }
        }

        public void PushAction(Action action)
        {
            AddAction(action);
        }

        public void PushAction(System.Action callback)
        {
            Action action = new CallbackAction(callback);
            AddAction(action);
        }

        public void PushAction(int dueFrame, Action<int, int> callback)
        {
            Action action = new CallbackDueAction(dueFrame, callback);
            AddAction(action);
        }

        public void PushActionRunInUpdate(int dueFrame, Action<float, float> callback)
        {
            Action action = new CallbackDueAction(dueFrame, callback);
            AddAction(action);
        }

        /// <summary>
        /// The delayed action starts on the fixed step after the empty one ends, so with delayFrame
        /// 2 on an idle queue it runs on the third FixedUpdate.
        /// </summary>
        public void PushDelayAction(int delayFrame, Action action)
        {
            Action empty = new EmptyAction(delayFrame);
            AddAction(empty);
            AddAction(action);
        }

        public void PushDelayAction(int delayFrame, System.Action callback)
        {
            Action empty = new EmptyAction(delayFrame);
            AddAction(empty);

            Action action = new CallbackAction(callback);
            AddAction(action);
        }

        public void PushDelayAction(int delayFrame, int dueFrame, Action<int, int> callback)
        {
            Action empty = new EmptyAction(delayFrame);
            AddAction(empty);

            Action action = new CallbackDueAction(dueFrame, callback);
            AddAction(action);
        }

        public void PushDelayActionRunInUpdate(int delayFrame, int dueFrame, Action<float, float> callback)
        {
            Action empty = new EmptyAction(delayFrame);
            AddAction(empty);

            Action action = new CallbackDueAction(dueFrame, callback);
            AddAction(action);
        }

        public void PushEmpty(int dueFrame)
        {
            Action empty = new EmptyAction(dueFrame);
            AddAction(empty);
        }

        protected void AddAction(Action action)
        {
            // Starting at once only when both the current slot and the queue are empty keeps
            // actions in push order. A pushed instant action runs right here, inside the push
            // call.
            if (_action == null && _queuedActions.Count == 0)
            {
                action.Start();
                if (action is DueAction)
                {
                    _action = action;
                }
            }
            else
            {
                _queuedActions.Enqueue(action);
            }
        }

        public void Terminate()
        {
            if (_action != null)
            {
                _action.Terminate();
                _action = null;
            }
            while (_queuedActions.Count > 0)
            {
                Action action = _queuedActions.Dequeue();
                action.Terminate();
            }
        }

        public void FixedUpdate()
        {
            if (_action == null)
            {
                // Instant actions are started and discarded in one pass until a due action is
                // found, so any number of callbacks can run within a single fixed step.
                while (_queuedActions.Count > 0)
                {
                    Action action = _queuedActions.Dequeue();
                    action.Start();
                    if (action is DueAction)
                    {
                        _action = action;
                        break;
                    }
                }

                if (_action == null && DestroyOnExcutedActions)
                {
                    Destroy();
                }
            }
            DueAction dueAction = _action as DueAction;
            if (dueAction != null)
            {
                // Fixed-mode due actions tick before the end check, so they still get a call on
                // the step they finish.
                if (!dueAction.RunInUpdate())
                {
                    dueAction.Update();
                }
                if (dueAction.CheckEndEveryFrame())
                {
                    _action = null;
                }
            }
            else
            {
                _action = null;
            }
        }

        public void Update()
        {
            if (_action != null)
            {
                DueAction dueAction = _action as DueAction;
                if (dueAction.RunInUpdate())
                {
                    dueAction.Update();
                }
            }
        }
    }
}
