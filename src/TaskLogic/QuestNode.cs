/*
 * Quest task node whose new data is a star-spending quest that rewards parent progress. Its tip
 * set lists the quest itself first, then the quests it opens directly.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#CCCCFF"), XNode.Node.NodeWidth(340), XNode.Node.CreateNodeMenu("Task/Create Quest（任务）")]
	public class QuestNode : TaskNode
    {
		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_Data.task_type = ETaskType.Task_Quest;
			m_Data.event_code = ETriggerEvent.Event_SpendStar;
			m_Data.reward_type = EItemType.Item_ParentProgress;
		}

		protected override void FillTipTasks(ref List<TaskNode> tipTasks)
		{
			tipTasks.Add(this);
			FillDirectOpenTasks(ref tipTasks);
		}
	}
}
