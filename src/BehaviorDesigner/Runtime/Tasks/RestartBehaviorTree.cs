/*
 * Restarts a chosen behaviour tree by disabling and re-enabling it; the tree is found once in
 * OnAwake and reused on every update.
 */
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Restarts a behavior tree, returns success after it has been restarted.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=66")]
    [TaskIcon("{SkinColor}RestartBehaviorTreeIcon.png")]
    public class RestartBehaviorTree : Action
    {
        [Tooltip("The GameObject of the behavior tree that should be restarted. If null use the current behavior")]
        public SharedGameObject behaviorGameObject;
        [Tooltip("The group of the behavior tree that should be restarted")]
        public SharedInt group;

        private Behavior behavior;

        /// <summary>
        /// With one Behavior on the object, that one is used; with several, the first whose Group
        /// equals group, else the first, so groups 0, 2 and 5 with group 2 pick the second and with
        /// group 3 pick the first; with none, behavior stays null.
        /// </summary>
        public override void OnAwake()
        {
            var behaviors = GetDefaultGameObject(behaviorGameObject.Value).GetComponents<Behavior>();
            if (behaviors.Length == 1) {
                behavior = behaviors[0];
            } else if (behaviors.Length > 1) {
                for (int i = 0; i < behaviors.Length; ++i) {
                    if (behaviors[i].Group == group.Value) {
                        behavior = behaviors[i];
                        break;
                    }
                }
                // No behaviors match the specified group. Use the first behavior.
                if (behavior == null) {
                    behavior = behaviors[0];
                }
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (behavior == null) {
                // behavior is null when OnAwake found no Behavior on the object, so the task
                // fails.
                return TaskStatus.Failure;
            }
            behavior.DisableBehavior();
            behavior.EnableBehavior();
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            behavior = null;
        }
    }
}
