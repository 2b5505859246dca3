/*
 * Base component for board visuals. It owns a lazily created MoveController and AnimController and
 * hands out action queues that claim the move channel, the anim channel or both. Acquiring a queue
 * that claims a channel destroys and drops every earlier queue claiming that channel. Start
 * registers the move controller's Tick with FrameSchedule, and OnDestroy removes it, destroys the
 * queues and controllers, and restores sort orders. The action classes wrap single calls on those
 * controllers, and DisplayObjectActionQueue either runs an action at once or queues it.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game.Display
{
    public abstract class DisplayObject : MonoBehaviour
    {
        private MoveController _moveController = null;
        /// <summary>
        /// Created on first access and bound to this object's transform.
        /// </summary>
        public MoveController MoveController
        {
            get
            {
                if (_moveController == null)
                {
                    _moveController = new MoveController();
                    _moveController.Transform = transform;
                }
                return _moveController;
            }
        }
        private AnimController _animController = null;
        public AnimController AnimController
        {
            get
            {
                if (_animController == null)
                {
                    _animController = new AnimController(gameObject);
                }
                return _animController;
            }
        }
        /// <summary>
        /// Handle returned by FrameSchedule in Start, used to unregister the move tick in
        /// OnDestroy.
        /// </summary>
        private IFrameActionIndex _moveControllerIdx = null;
        private LinkedList<DisplayObjectActionQueue> _actionQueues = new LinkedList<DisplayObjectActionQueue>();
        protected DisplayObject() { }
        /// <summary>
        /// For example, with queue A claiming move and queue B claiming anim, a request for move
        /// only destroys and drops A and keeps B, while a request for both drops both. next is read
        /// before Remove because a removed LinkedListNode loses its Next link.
        /// </summary>
        public DisplayObjectActionQueue AccquireActionQueue(bool occupyMove, bool occupyAnim)
        {
            DisplayObjectActionQueue queue = new DisplayObjectActionQueue(this);
            if (occupyMove)
            {
                for (LinkedListNode<DisplayObjectActionQueue> itr = _actionQueues.First, next; itr != null; itr = next)
                {
                    next = itr.Next;
                    if (itr.Value.OccupyMove)
                    {
                        itr.Value.Destroy();
                        _actionQueues.Remove(itr);
                    }
                }
            }
            if (occupyAnim)
            {
                for (LinkedListNode<DisplayObjectActionQueue> itr = _actionQueues.First, next; itr != null; itr = next)
                {
                    next = itr.Next;
                    if (itr.Value.OccupyAnim)
                    {
                        itr.Value.Destroy();
                        _actionQueues.Remove(itr);
                    }
                }
            }
            queue.OccupyMove = occupyMove;
            queue.OccupyAnim = occupyAnim;
            // The flags are set before Initialize, and the queue is appended only after the
            // evictions, so it never evicts itself.
            queue.Initialize();
            _actionQueues.AddLast(queue);
            return queue;
        }
        /// <summary>
        /// Calls Destroy on every queue in the list. OnDestroy runs it before tearing down the
        /// controllers.
        /// </summary>
        public void ClearActionQueue()
        {
            for (LinkedListNode<DisplayObjectActionQueue> itr = _actionQueues.First; itr != null; itr = itr.Next)
            {
                itr.Value.Destroy();
            }
        }
        /// <summary>
        /// Each child renderer's sortingOrder as first seen, captured on the first SetLayer call.
        /// Later offsets are added to these values.
        /// </summary>
        private Dictionary<Renderer, int> initialLayers;
        /// <summary>
        /// Offsets do not add up. With an original order of 3, SetLayer(5) gives 8, then
        /// SetLayer(2) gives 5 and SetLayer(0) gives 3 again. If no renderers exist yet, nothing is
        /// cached and the next call looks again; renderers destroyed since the capture are skipped.
        /// </summary>
        public virtual void SetLayer(int layer, string sortingLayerName = null)
        {
            if (initialLayers == null)
            {
                Renderer[] rendererList = GetComponentsInChildren<Renderer>();
                if (rendererList != null && rendererList.Length > 0)
                {
                    initialLayers = new Dictionary<Renderer, int>();
                    for (int i = 0; i < rendererList.Length; i++)
                    {
                        initialLayers.Add(rendererList[i], rendererList[i].sortingOrder);
                    }
                }
            }
            if (initialLayers == null)
                return;
            foreach (var item in initialLayers)
            {
                if (item.Key != null)
                {
                    item.Key.sortingOrder = item.Value + layer;
                    if (!string.IsNullOrEmpty(sortingLayerName))
                    {
                        item.Key.sortingLayerName = sortingLayerName;
                    }
                }
            }
        }

        private void Start()
        {
            // Reading MoveController here creates it if needed, so the registered tick has a
            // controller to run.
            _moveControllerIdx = FrameSchedule.Inst.RegisterDisplayAction(MoveController.Tick);
            OnStart();
        }

        private void OnDestroy()
        {
            ClearActionQueue();
            FrameSchedule.Inst.RemoveAction(_moveControllerIdx);
            if (_moveController != null)
            {
                _moveController.Destroy();
            }
            if (_animController != null)
            {
                _animController.Destroy();
            }
            // An offset of 0 puts every cached renderer back to its original sortingOrder.
            SetLayer(0);
        }

        /// <summary>
        /// Called from Start after the move tick is registered.
        /// </summary>
        public abstract void OnStart();
    }


    /// <summary>
    /// Frame-timed move. Start passes the due frame and destination to MoveController.MoveTo, so
    /// Owner must be set before Start.
    /// </summary>
    public class MoveAction : FrameDueAction
    {
        public DisplayObject Owner;
        private Vector3 _destPos;
        public MoveAction(int dueFrame, Vector3 destPos)
        {
            _dueFrame = dueFrame;
            _destPos = destPos;
        }
        public override void Start()
        {
            Owner.MoveController.MoveTo(_dueFrame, _destPos);
        }
        public override void Terminate()
        {
        }
    }
    /// <summary>
    /// Move that calls ImmediatelyMoveTo on Start to place the owner at the destination.
    /// </summary>
    public class MoveActionImmediately : Action
    {
        public DisplayObject Owner;
        private Vector3 _destPos;
        public MoveActionImmediately(Vector3 destPos)
        {
            _destPos = destPos;
        }
        public override void Start()
        {
            Owner.MoveController.ImmediatelyMoveTo(_destPos);
        }
        public override void Terminate()
        {
        }
    }
    /// <summary>
    /// Move driven by an external progress object. The action ends once the progress is null or
    /// completed.
    /// </summary>
    public class MoveActionInProgress : DueAction
    {
        public DisplayObject Owner;
        private IMoveProgress _moveProgress;
        private Vector3 _beginPos;
        private Vector3 _destPos;
        public MoveActionInProgress(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
        {
            _moveProgress = moveProgress;
            _beginPos = beginPos;
            _destPos = destPos;
        }
        public override void Start()
        {
            Owner.MoveController.MoveTo(_moveProgress, _beginPos, _destPos);
        }
        public override void Terminate()
        {
        }
        public override bool CheckEndEveryFrame()
        {
            return _moveProgress == null || _moveProgress.IsCompleted;
        }
    }
    /// <summary>
    /// Plays an animation on Start. It ends when the controller has no animation, has switched to
    /// another name, or reports Finished, so a replacing animation also ends it.
    /// </summary>
    public class SpineAnimAction : DueAction
    {
        public DisplayObject Owner;
        private string _animName;
        private bool _loop;
        private System.Action<string> _evtHandle;
        public SpineAnimAction(string animName, bool loop, System.Action<string> evtHandle = null)
        {
            _animName = animName;
            _loop = loop;
            _evtHandle = evtHandle;
        }
        public override void Start()
        {
            Owner.AnimController.DoAnim(_animName, _loop, _evtHandle);
        }
        public override bool CheckEndEveryFrame()
        {
            return string.IsNullOrEmpty(Owner.AnimController.AnimName) || !Owner.AnimController.AnimName.Equals(_animName) ||
                Owner.AnimController.Finished;
        }
        public override void Terminate()
        {
        }
    }

    /// <summary>
    /// The Run methods terminate the current action and start the new one at once. The Push methods
    /// hand the action to AddAction for later.
    /// </summary>
    public class DisplayObjectActionQueue : ActionQueue
    {
        private DisplayObject _owner;
        public DisplayObjectActionQueue(DisplayObject owner)
        {
            _queuedActions = new Queue<Action>();
            _action = null;
            _owner = owner;
        }
        public bool OccupyMove
        {
            get;
            set;
        }
        public bool OccupyAnim
        {
            get;
            set;
        }
        public void RunMove(int dueFrame, Vector3 destPos)
        {
            Terminate();
            MoveAction action = new MoveAction(dueFrame, destPos);
            if (action != null)
            {
                action.Owner = _owner;
                action.Start();
            }
            _action = action;
        }
        public void RunMove(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
        {
            Terminate();
            MoveActionInProgress action = new MoveActionInProgress(moveProgress, beginPos, destPos);
            if (action != null)
            {
                action.Owner = _owner;
                action.Start();
            }
            _action = action;
        }
        /// <summary>
        /// Starts the move at once but, unlike the other Run methods, does not store it as _action.
        /// </summary>
        public void RunMoveImmediately(Vector3 destPos)
        {
            Terminate();
            MoveActionImmediately action = new MoveActionImmediately(destPos);
            action.Owner = _owner;
            action.Start();
        }
        public void RunAnim(string animName, bool loop, System.Action<string> evtHandle = null)
        {
            Terminate();
            SpineAnimAction action = new SpineAnimAction(animName, loop, evtHandle);
            if (action != null)
            {
                action.Owner = _owner;
                action.Start();
            }
            _action = action;
        }
        public void PushMove(int dueFrame, Vector3 destPos)
        {
            MoveAction action = new MoveAction(dueFrame, destPos);
            action.Owner = _owner;
            AddAction(action);
        }

        /// <summary>
        /// An EmptyAction of delayFrame is queued first, so the move starts only after it ends.
        /// </summary>
        public void PushMove(int delayFrame, int dueFrame, Vector3 destPos)
        {
            AddAction(new EmptyAction(delayFrame));

            MoveAction action = new MoveAction(dueFrame, destPos);
            action.Owner = _owner;
            AddAction(action);
        }
        public void PushMove(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
        {
            MoveActionInProgress action = new MoveActionInProgress(moveProgress, beginPos, destPos);
            action.Owner = _owner;
            AddAction(action);
        }
        public void PushMoveImmediately(Vector3 destPos)
        {
            MoveActionImmediately action = new MoveActionImmediately(destPos);
            action.Owner = _owner;
            AddAction(action);
        }
        public void PushAnim(string animName, bool loop, System.Action<string> evtHandle = null)
        {
            SpineAnimAction action = new SpineAnimAction(animName, loop, evtHandle);
            action.Owner = _owner;
            AddAction(action);
        }
    }
}
