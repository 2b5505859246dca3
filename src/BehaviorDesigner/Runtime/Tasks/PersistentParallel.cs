/*
 * Composite that starts all its children together and keeps one status per child, reporting
 * Running while any child is still running. It also forwards save, load, import and export calls
 * to each child that is an IPersistentNode, in index order, so the saved record lines up with the
 * tree.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.Common.ClientEvents;

    [TaskCategory("--Aniland--")]
    [TaskIcon("{SkinColor}ParallelIcon.png")]
    public class PersistentParallel : Composite, IPersistentNode
    {
        public int TaskId
        {
            get;
            set;
        }

        public int ActionId
        {
            get;
            set;
        }

        /// <summary>
        /// Counts the children started so far; CanExecute lets the tree start another until it
        /// reaches children.Count.
        /// </summary>
        private int _currentChildIndex;
        private TaskStatus[] _executionStatus;

        public override void OnAwake()
	    {
            // Sized once from the child count at awake, with one slot per child index.
            _executionStatus = new TaskStatus[children.Count];
	    }

        public override void OnStart()
        {
            base.OnStart();
        }

	    public override void OnChildStarted(int childIndex)
	    {
            _currentChildIndex++;
            _executionStatus[childIndex] = TaskStatus.Running;
        }

        public override bool CanRunParallelChildren()
	    {
	        return true;
	    }

	    public override int CurrentChildIndex()
	    {
	        return _currentChildIndex;
	    }

	    public override bool CanExecute()
	    {
            return _currentChildIndex < children.Count;
        }

        public override void OnChildExecuted(int childIndex, TaskStatus childStatus)
	    {
	        _executionStatus[childIndex] = childStatus;
	    }

        /// <summary>
        /// Scans the slots in order. A Failure returns Success at once, Running anywhere else makes
        /// the result Running, and Inactive or Success slots count as done. Examples: Success,
        /// Running gives Running; Running, Failure gives Success; Success, Success gives Success.
        /// </summary>
        public override TaskStatus OverrideStatus(TaskStatus status)
	    {
            var noTask = true;
            for (int i = 0; i < _executionStatus.Length; ++i)
            {
                if (_executionStatus[i] == TaskStatus.Running)
                {
                    noTask = false;
                }
                else if (_executionStatus[i] == TaskStatus.Failure)
                {
                    return TaskStatus.Success;
                }
            }
            return noTask ? TaskStatus.Success : TaskStatus.Running;
	    }

        /// <summary>
        /// Clears every slot and the start count so all children start again, whichever child
        /// caused the abort.
        /// </summary>
        public override void OnConditionalAbort(int childIndex)
	    {
	        _currentChildIndex = 0;
            for (int i = 0; i < _executionStatus.Length; ++i)
            {
                _executionStatus[i] = TaskStatus.Inactive;
            }
        }

        /// <summary>
        /// Resets state so the next run starts every child again.
        /// </summary>
        public override void OnEnd()
	    {
            for (int i = 0; i < _executionStatus.Length; ++i)
            {
                _executionStatus[i] = TaskStatus.Inactive;
            }
            _currentChildIndex = 0;
        }

        public virtual void DeSerialize(IxneLix.Common.Config.PBTaskEventRecord record)
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.DeSerialize(record);
                }
            }
        }

        public virtual void Serialize(IxneLix.Common.Config.PBTaskEventRecord record)
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.Serialize(record);
                }
            }
        }

        public void PreImport()
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.PreImport();
                }
            }
        }

        public void PreExport()
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.PreExport();
                }
            }
        }

        public void NotifyEvent(ClientEvent evt)
        {
        }
    }
}
