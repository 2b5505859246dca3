/*
 * Base for quest actions whose progress survives a reload. Each action stores one
 * eNodeSavedStatus, writes it to a PBTaskEventRecord and reads it back. Once that status is End,
 * the action is skipped and reports Success. Subclasses supply OnStartAction and OnUpdateAction
 * and choose, through IsSaveOnStart or IsSaveOnFinish, when they become End.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Config;
    using IxneLix.MetaGame;

    public abstract class PersistentAction : Action, IPersistentNode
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

        private eNodeSavedStatus _savedStatus;

        public eNodeSavedStatus SavedStatus
        {
            get
            {
                return _savedStatus;
            }
            set
            {
                _savedStatus = value;
            }
        }

        public virtual bool IsSaveOnStart
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsSaveOnFinish
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the first value off evt_node_state and removes it, so nodes must be read in the
        /// same order Serialize wrote them. An empty list leaves the status unchanged.
        /// </summary>
        public virtual void DeSerialize(PBTaskEventRecord record)
        {
            if (record.evt_node_state.Count > 0)
            {
                _savedStatus = (eNodeSavedStatus)record.evt_node_state[0];
                record.evt_node_state.RemoveAt(0);
            }
        }

        public virtual void Serialize(PBTaskEventRecord record)
        {
            record.evt_node_state.Add((int)_savedStatus);
        }

        public override void OnStart()
        {
            // A finished action does not run again, and TaskId and ActionId are left unread.
            if(_savedStatus == eNodeSavedStatus.End)
            {
                return;
            }
            // Because End is set before OnStartAction, the first OnUpdate returns Success without
            // calling OnUpdateAction.
            if (IsSaveOnStart)
            {
                SavedStatus = eNodeSavedStatus.End;
            }

            // The owning tree must define SharedInt variables named taskId and actionId.
            TaskId = (Owner.GetVariable("taskId") as SharedInt).Value;
            ActionId = (Owner.GetVariable("actionId") as SharedInt).Value;
            OnStartAction();
        }

        public override TaskStatus OnUpdate()
        {
            if(_savedStatus == eNodeSavedStatus.End)
            {
                return TaskStatus.Success;
            }
            TaskStatus status = OnUpdateAction();
            if(status == TaskStatus.Success)
            {
                if (IsSaveOnFinish)
                {
                    SavedStatus = eNodeSavedStatus.End;
                }
                return TaskStatus.Success;
            }
            // Any status other than Success or Failure is reported as Running.
            return status == TaskStatus.Failure ? TaskStatus.Failure : TaskStatus.Running;
        }

        public override void OnEnd()
        {
            
        }

        public abstract void PreExport();
        public virtual void PreImport()
        {
            
        }

        public abstract void OnStartAction();
        public abstract TaskStatus OnUpdateAction();
        public virtual void NotifyEvent(ClientEvent evt)
        {
            
        }
    }
}
