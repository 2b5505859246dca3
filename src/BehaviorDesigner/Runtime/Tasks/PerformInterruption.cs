/*
 * Stops a set of Interrupt tasks in one tick, handing each the same status, and always succeeds
 * itself.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Perform the actual interruption. This will immediately stop the specified tasks from running and will return success or failure depending on the value of interrupt success.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=17")]
    [TaskIcon("{SkinColor}PerformInterruptionIcon.png")]
    public class PerformInterruption : Action
    {
        [Tooltip("The list of tasks to interrupt. Can be any number of tasks")]
        public Interrupt[] interruptTasks;
        [Tooltip("When we interrupt the task should we return a task status of success?")]
        public SharedBool interruptSuccess;

        public override TaskStatus OnUpdate()
        {
            for (int i = 0; i < interruptTasks.Length; i++) {
                // interruptSuccess picks the status every interrupted task reports, Success when
                // true and Failure when false; the array must be set, since OnReset leaves it
                // null.
                interruptTasks[i].DoInterrupt(interruptSuccess.Value ? TaskStatus.Success : TaskStatus.Failure);
            }
            // The task's own result is Success whichever status was passed on.
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            interruptTasks = null;
            interruptSuccess = false;
        }
    }
}
