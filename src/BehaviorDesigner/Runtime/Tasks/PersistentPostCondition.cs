/*
 * Composite gate for a quest action. On start it records its own action id with the player's
 * character logic, then checks that every listed prerequisite action id has been recorded. If any
 * is missing, its PersistentAction children are marked End so they report Success without running,
 * and the node itself reports Success. Otherwise it tracks children like PersistentParallel and
 * forwards save, load, import and export to persistent children in order.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Collections.Generic;
    using IxneLix.Common.ClientEvents;
    using IxneLix.MetaGame;
    using IxneLix.Match3;

    [TaskCategory("--Aniland--")]
    public class PersistentPostCondition : Composite, IPersistentNode
    {
        public int TaskId
        {
            get;
            set;
        }

        /// <summary>
        /// Read from the owner's actionId variable each time; assignments are ignored.
        /// </summary>
        public int ActionId
        {
            get
            {
                return (int)(Owner.GetVariable("actionId").GetValue());
            }
            set
            {
                
            }
        }

        private int currentChildIndex;
        private TaskStatus[] executionStatus;
        public List<SharedInt> preActionId;

        /// <summary>
        /// True only when every prerequisite was found; it stays true when preActionId is empty.
        /// </summary>
        private bool complete;

        public override void OnAwake()
        {
            executionStatus = new TaskStatus[children.Count];
        }

        public override void OnStart()
        {
            // Recorded before the check, so a prerequisite equal to this node's own ActionId
            // always passes.
            LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.AddActionIdData(ActionId);
            complete = true;
            foreach (SharedInt pre in preActionId)
            {
                bool result = LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.HasActionIdData(pre.Value);
                complete = complete && result;
            }

            // Example: prerequisites 10 and 11 with only 10 recorded give complete false. Only
            // direct PersistentAction children are marked. Since SavedStatus is what Serialize
            // writes, they are also saved as End.
            if (!complete)
            {
                foreach (var node in Children)
                {
                    var action = node as PersistentAction;
                    if (action != null)
                        action.SavedStatus = eNodeSavedStatus.End;
                }
            }
        }

        public override void OnChildStarted(int childIndex)
        {
            currentChildIndex++;
            executionStatus[childIndex] = TaskStatus.Running;
        }

        public override void OnChildExecuted(int childIndex, TaskStatus childStatus)
        {
            executionStatus[childIndex] = childStatus;
        }

        public override TaskStatus OverrideStatus(TaskStatus status)
        {
            // A gate that failed reports Success so the parent moves on.
            if (!complete)
            {
                return TaskStatus.Success;
            }
            var noTask = true;
            for (int i = 0; i < executionStatus.Length; ++i)
            {
                if (executionStatus[i] == TaskStatus.Running)
                {
                    noTask = false;
                }
                else if (executionStatus[i] == TaskStatus.Failure)
                {
                    // As in PersistentParallel, a failed child ends this node with Success.
                    return TaskStatus.Success;
                }
            }
            return noTask ? TaskStatus.Success : TaskStatus.Running;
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
