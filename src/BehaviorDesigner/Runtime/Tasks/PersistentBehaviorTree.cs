/*
 * Behavior tree component that writes its external tree's persistent state to disk when destroyed
 * and forwards client events to the root task.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.MetaGame;
    using IxneLix.Common.Config;
    using IxneLix.Common.ClientEvents;
    using UnityEngine;

    public class PersistentBehaviorTree : BehaviorTree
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

        public void OnDestroy()
        {
            if (ExternalBehavior != null)
            {
                var rootTask = ExternalBehavior.GetBehaviorSource().RootTask;
                if (rootTask != null)
                {
                    // The root's state is stored under this tree's ActionId through
                    // QuestNodeData.Save, which overwrites any earlier file for that id.
                    QuestNodeData.Save(ActionId, rootTask as IPersistentNode);
                }
            }
        }

        public void OnBehaviorStarted()
        {
            Debug.LogWarning("++++++++++++++++++++ bt end!");
        }

        public void OnBehaviorRestarted()
        {
        }

        public void OnBehaviorEnded()
        {
            Debug.LogWarning("---------------------- bt end!");
        }

        public void NotifyEvent(ClientEvent evt)
        {
            if (ExternalBehavior != null)
            {
                var rootTask = ExternalBehavior.GetBehaviorSource().RootTask;
                if (rootTask != null)
                {
                    // Only the root receives the event. The composite nodes in this document have
                    // empty NotifyEvent bodies, so the event goes no deeper through them.
                    if (rootTask is IPersistentNode)
                    {
                        (rootTask as IPersistentNode).NotifyEvent(evt);
                    }
                }
            }
        }
    }
}
