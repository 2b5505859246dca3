/*
 * Milestone task node whose new data fires on task progress points and rewards coins. Its tip set
 * holds only the quests it opens directly, not itself.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#F193FD"), XNode.Node.NodeWidth(340), XNode.Node.CreateNodeMenu("Task/Create Milestone（里程碑）")]
	public class MilestoneNode : TaskNode
	{
		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_Data.task_type = ETaskType.Task_Milestone;
			m_Data.event_code = ETriggerEvent.Event_TaskProgressPoint;
			m_Data.reward_type = EItemType.Item_Coin;
		}
		protected override void FillTipTasks(ref List<TaskNode> tipTasks)
		{
			FillDirectOpenTasks(ref tipTasks);
		}
    }
}
