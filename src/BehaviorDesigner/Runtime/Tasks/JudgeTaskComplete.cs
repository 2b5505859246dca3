/*
 * A conditional task that holds a target task id. Its OnUpdate returns Running on every tick, so
 * it does not resolve to Success or Failure by itself.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using IxneLix;
using IxneLix.MetaGame;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using static NetManagertoLua;
using TaskLogic;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class JudgeTaskComplete : Conditional
    {
        [Tooltip("目标任务ID")]
        public SharedInt taskId;

        public override TaskStatus OnUpdate()
        {
			return TaskStatus.Running;
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
