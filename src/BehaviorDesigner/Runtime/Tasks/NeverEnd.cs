/*
 * Does nothing when started and returns Running on every update, so it keeps its branch active
 * until the tree interrupts or stops it.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class NeverEnd : PersistentAction
    {
        public override void OnAwake()
        {

        }

        public override void OnStartAction()
        {

        }

        public override TaskStatus OnUpdateAction()
        {
            return TaskStatus.Running;
        }

        public override void PreExport()
        {
    
        }
    }
}
