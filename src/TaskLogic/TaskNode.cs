/*
 * Base task node in the quest graph, which wraps a protobuf task sheet and keeps it in step with
 * editor connections. Linking into ActivePoint records a parent id, and linking a SubStep output
 * records a sub-task id. Removing those links resets the same fields. SaveToPB walks the ports to
 * rebuild the activation count, the directly opened ids, the sub-step ids and the next ids before
 * returning the sheet, while LoadFromPB replaces the sheet with a deep copy. Dialog and behavior
 * nodes call FillNextRelateTasks, which lets m_NextTask's subclass decide which tasks to show as
 * tips.
 */
using System.Collections.Generic;
using UnityEngine;
using XNode;
using IxneLix.Common.Config;
using System.Diagnostics;

namespace TaskLogic
{
	[XNode.Node.CreateNodeMenu("")]
	[System.Serializable]
	public class TaskNode : TaskNodeBase
	{
        public Sprite m_TaskIcon = null;
        /// <summary>
        /// Must match the ActivePoint field name, because xNode names ports after their fields.
        /// </summary>
        public const string ACTIVE_POINT_NAME = "ActivePoint";

        [XNode.Node.InputAttribute(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public TaskNode ActivePoint;
		[XNode.Node.OutputAttribute(ShowBackingValue.Never, ConnectionType.Multiple)]
		public int DirectOpenTasks;
		public TaskNode m_NextTask;
		[XNode.Node.OutputAttribute(ShowBackingValue.Never, ConnectionType.Multiple)]
        public float NextTasks;

        public bool m_SingleActive;
		/// <summary>
		/// Sheet that is filled in by OnCreateDataNode, updated by connection callbacks and
		/// returned by SaveToPB.
		/// </summary>
		public PBTaskSheet m_Data;

		[XNode.Node.InputAttribute(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public string m_TipNext;

		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_Data = new PBTaskSheet();
			m_Data.task_id = dataId;
			m_Data.task_title = GetType().Name;
		}
		public int GetTaskId()
		{
			return m_Data.task_id;
		}
		public int GetParentTaskId()
		{
			return m_Data.parent_task_id;
		}
		/// <summary>
		/// Adds up reward_num across the sub-steps, so steps rewarding 10 and 20 give 30. There are
		/// no steps to add when the sheet is missing, which gives 0.
		/// </summary>
		public int GetTotalRewardNum()
		{
			int ret = 0;
			if (m_Data == null)
			{
				return 0;
			}
			foreach (var step in m_Data.sub_steps)
			{
				ret += step.reward_num;
			}
			return ret;
		}
		public int GetTotalSpendNum()
		{
			int ret = 0;
			if (m_Data == null)
			{
				return 0;
			}
			foreach (var step in m_Data.sub_steps)
			{
				ret += step.event_num;
			}
			return ret;
		}
		public bool AutoRun()
		{
			return m_Data.auto_run;
		}
		/// <summary>
		/// Writes the editor state into m_Data and returns that same object, not a copy.
		/// </summary>
		public PBTaskSheet SaveToPB()
		{
			if (null != m_TaskIcon)
			{
				m_Data.task_icon = m_TaskIcon.name;
			}
			// Without single activation, active_num counts the predecessors that link in through
			// their NextTasks output. For example, A.NextTasks and B.NextTasks wired to this node
			// plus C.DirectOpenTasks gives 2.
			if (m_SingleActive)
			{
				m_Data.active_num = 1;
			}
			else
			{
				m_Data.active_num = 0;
				NodePort activePort = GetInputPort(ACTIVE_POINT_NAME);
				if (activePort != null)
				{
					for (int i = 0; i < activePort.ConnectionCount; i++)
					{
						NodePort conn = activePort.GetConnection(i);
						if (conn.fieldName == "NextTasks")
						{
							m_Data.active_num++;
						}
					}
				}
			}
			// Each id list is cleared before it is refilled, so repeated saves do not duplicate
			// ids.
			m_Data.open_task_id.Clear();
			NodePort directPort = GetOutputPort("DirectOpenTasks");
			if (directPort != null)
			{
				for (int i = 0; i < directPort.ConnectionCount; i++)
				{
					NodePort conn = directPort.GetConnection(i);
					TaskNode task = conn.node as TaskNode;
					if (null == task)
					{
						UnityEngine.Debug.LogWarningFormat("Error data {0} {1}", graph.name, name);
						continue;
					}
					m_Data.open_task_id.Add(task.GetTaskId());
				}
			}
			// Each sub-step's output port is found by its step_title. The first connected task
			// gives its task id and the first connected behavior gives its tree id, while an
			// unlinked step stays at 0.
			foreach (var step in m_Data.sub_steps)
			{
				step.sub_task_id = 0;
				NodePort port = GetOutputPort(step.step_title);
				if (null == port)
				{
					continue;
				}
				for (int i = 0; i < port.ConnectionCount; i++)
				{
					NodePort conn = port.GetConnection(i);
					TaskNode task = conn.node as TaskNode;
					if (null != task)
					{
						step.sub_task_id = task.GetTaskId();
						break;
					}
					BehaviorNode behavior = conn.node as BehaviorNode;
					if (null != behavior)
					{
						step.sub_task_id = behavior.GetTreeId();
						break;
					}
				}
			}
			// The id from m_NextTask comes first, followed by the tasks wired to the NextTasks
			// output in connection order.
			m_Data.next_task_id.Clear();
			if (null != m_NextTask)
			{
				m_Data.next_task_id.Add(m_NextTask.GetTaskId());
			}
			NodePort nextPort = GetOutputPort("NextTasks");
			if (nextPort != null)
			{
				for (int i = 0; i < nextPort.ConnectionCount; i++)
				{
					NodePort conn = nextPort.GetConnection(i);
					TaskNode task = conn.node as TaskNode;
					if (null != task)
					{
						m_Data.next_task_id.Add(task.GetTaskId());
					}
				}
			}
			return m_Data;
		}
		public void LoadFromPB(PBTaskSheet pb)
		{
			if (pb == null)
			{
				return;
			}
			// DeepClone copies the message, so later edits to this node leave the caller's object
			// unchanged.
			m_Data = ProtoBuf.Serializer.DeepClone(pb);
		}

		public override object GetValue(NodePort port)
        {
            // The value offered to a linked ActivePoint is this node when the link comes from
            // DirectOpenTasks. When it comes from NextTasks, the value is this node's own parent,
            // so the target becomes a sibling.
            if (port.fieldName == "DirectOpenTasks")
            {
                return this;
            }
            if (port.fieldName == "NextTasks")
            {
                return ActivePoint;
            }
            return null;
        }

        public override void OnCreateConnection(NodePort from, NodePort to)
        {
            if (to.node == this && to.fieldName == ACTIVE_POINT_NAME)
            {
                UnityEngine.Debug.LogFormat("task {2} Create from {0} to {1}", from.fieldName, to.fieldName, GetTaskId());
                // Resolves through the source node's GetValue, so the recorded parent is either
                // the source task or that source's parent.
                TaskNode parent = from.GetOutputValue() as TaskNode;
				if (null != parent)
                {
                    m_Data.parent_task_id = parent.GetTaskId();
                    ActivePoint = parent;
				}
			}
            
            if (from.node == this && from.fieldName.StartsWith("SubStep"))
			{
                for (int i = 0; i < m_Data.sub_steps.Count; i++)
				{
					PBTaskStep step = m_Data.sub_steps[i];
					if (step.step_title == from.fieldName)
					{
						// A behavior target's input yields its tree name, which is parsed as the
						// id. A task target yields null and falls back to its task id.
						string nodeId = to.node.GetValue(to) as string;
						TaskNode subTask = to.node as TaskNode;
						if (null == nodeId && null != subTask)
						{
							step.sub_task_id = subTask.GetTaskId();
						}
						else
						{
							step.sub_task_id = int.Parse(nodeId);
						}
					}
				}
			}
        }
		public override void OnRemoveConnection(NodePort port)
		{
			// Unlike creation, removal does not check which side of the link this node is on.
			if (port.fieldName == ACTIVE_POINT_NAME)
			{
				CheckParentData(port);
			}
			if (port.fieldName.StartsWith("SubStep"))
			{
				for (int i = 0; i < m_Data.sub_steps.Count; i++)
				{
					PBTaskStep step = m_Data.sub_steps[i];
					if (step.step_title == port.fieldName)
					{
						step.sub_task_id = 0;
					}
				}
			}
		}
		private void CheckParentData(NodePort port)
		{
			if (null == port)
			{
				port = GetPort(ACTIVE_POINT_NAME);
			}
            // Resets first, then adopts the last connected link that still resolves to a task, so
            // the parent id ends at 0 when none is left.
            m_Data.parent_task_id = 0;
            ActivePoint = null;
            for (int i = 0; i < port.ConnectionCount; i++)
			{
				NodePort conn = port.GetConnection(i);
				if (conn == null)
				{
					continue;
				}
				TaskNode parent = conn.GetOutputValue() as TaskNode;
				if (null != parent)
				{
					m_Data.parent_task_id = parent.GetTaskId();
					ActivePoint = parent;
				}
			}
			UnityEngine.Debug.LogFormat("task {1} parent update to  {0} ", m_Data.parent_task_id, GetTaskId());
		}
		/// <summary>
		/// Delegates to m_NextTask's override, so the tips come from the next task's type rather
		/// than this one's.
		/// </summary>
		public void FillNextRelateTasks(ref List<TaskNode> tipTasks)
        {
            if (null == m_NextTask)
			{
				return;
			}
			m_NextTask.FillTipTasks(ref tipTasks);
        }

		/// <summary>
		/// Base tasks add no tips. QuestNode adds itself plus its direct quests, and MilestoneNode
		/// adds only the direct quests.
		/// </summary>
		protected virtual void FillTipTasks(ref List<TaskNode> tipTasks)
		{
			return;
		}

        protected void FillDirectOpenTasks(ref List<TaskNode> tipTasks)
        {
			// Only QuestNode targets of the DirectOpenTasks output are added, and other node types
			// are skipped.
			NodePort port = GetOutputPort("DirectOpenTasks");
			if (port == null)
			{
				return;
			}
			for (int i = 0; i < port.ConnectionCount; i++)
			{
				NodePort conn = port.GetConnection(i);
				QuestNode node = conn.node as QuestNode;
				if (null == node)
				{
					continue;
				}
				tipTasks.Add(node);
			}
		}
	}
}
