/*
 * Composite that runs its children one after another and stops at the first failure. It forwards
 * save, load, import and export to each persistent child in index order.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.Common.ClientEvents;

    [TaskCategory("--Aniland--")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class PersistentSequence : Composite, IPersistentNode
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

        private int _currentChildIndex;
        /// <summary>
        /// Status of the child that ran last; a Failure here stops the sequence.
        /// </summary>
        private TaskStatus _executionStatus;

        public override int CurrentChildIndex()
	    {
	        return _currentChildIndex;
	    }

	    public override bool CanExecute()
	    {
			// Sequence nodes keep running until a child returns failure or the sequence has run all of its children
			return _currentChildIndex < children.Count && _executionStatus != TaskStatus.Failure;
		}

	    /// <summary>
	    /// Example with three children where the second fails: afterwards the index is 2 and the
	    /// status is Failure, so the third is never started.
	    /// </summary>
	    public override void OnChildExecuted(TaskStatus childStatus)
	    {
			_currentChildIndex++;
			_executionStatus = childStatus;
	    }

	    /// <summary>
	    /// Rewinds to the child that triggered the abort so execution resumes from it.
	    /// </summary>
	    public override void OnConditionalAbort(int childIndex)
	    {
			_currentChildIndex = childIndex;
			_executionStatus = TaskStatus.Inactive;
		}

		/// <summary>
		/// Resets so the next run starts from the first child with no failure pending.
		/// </summary>
		public override void OnEnd()
		{
			_executionStatus = TaskStatus.Inactive;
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

        /// <summary>
        /// Writes children in the same order DeSerialize reads them, which keeps each node's slot
        /// in the record aligned.
        /// </summary>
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
