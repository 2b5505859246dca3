/*
 * Scene-behavior graph node tied to a behavior tree prefab, whose object name serves as the tree
 * id. Each BubbleWord is bound to an output port through m_PortName. Connecting that port to a
 * task's ActivePoint adds the task to the bubble's tips. Connecting it to m_TipNext adds whatever
 * tasks the target lists through its m_NextTask. Removing a link, or Unity validation, rebuilds
 * each bubble's tips from the port's current connections through CheckDialogBubbleTip.
 */
using UnityEngine;
using XNode;
using IxneLix.Common.Config;
using System.Collections.Generic;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#FFEEFF"), XNode.Node.NodeWidth(360), XNode.Node.CreateNodeMenu("Task/Create Behavior（场景行为）")]
	public class BehaviorNode : TaskNodeBase
	{
		public GameObject m_BehaviorTree;
		[HideInInspector]
		public List<string> m_Conversations;
		[HideInInspector]
		public string m_BehaviorId;

		[Input(ShowBackingValue.Never, ConnectionType.Multiple)]
		public QuestNode ActivePonit = null;

		[HideInInspector]
		public List<BubbleWord> m_BubbleWords;

		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_Conversations = new List<string>();
			m_BubbleWords = new List<BubbleWord>();
			// The behavior id is the data id as text, so data id 17 gives "17".
			m_BehaviorId = dataId.ToString();
		}

		public override object GetValue(NodePort port)
		{
			// For a tree named "12", an input port yields "12" and an output port named "Bubble1"
			// yields "12Bubble1". With no tree assigned, the prefix is "0".
			string ret = "0";
			if (null != m_BehaviorTree)
			{
				ret = m_BehaviorTree.name;
			}
			if (port.IsOutput)
			{
				return ret + port.fieldName;
			}
			return ret;
		}
		
		public int GetTreeId()
		{
			int ret = 0;
			if (null != m_BehaviorTree)
			{
				// The prefab name must parse as an integer, so "305" gives 305. A non-numeric name
				// makes int.Parse throw FormatException.
				ret = int.Parse(m_BehaviorTree.name);
			}
			return ret;
		}

		public override void OnCreateConnection(NodePort from, NodePort to)
		{
			// Only links that leave this node are handled here. Links where this node is the
			// target are ignored.
			if (from.node != this)
			{
				return;
			}
			TaskNode toTask = to.node as TaskNode;
			if (null == toTask)
			{
				return;
			}
			BubbleWord bubble = GetBubbleWord(from.fieldName);
			if (null == bubble)
			{
				return;
			}
			// A direct ActivePoint link lists the target task itself. An m_TipNext link lists what
			// the target's m_NextTask chooses to expose.
			if (to.fieldName == "ActivePoint")
			{
				bubble.m_TipTasks.Add(toTask);
			}
			else if (to.fieldName == "m_TipNext")
			{
				toTask.FillNextRelateTasks(ref bubble.m_TipTasks);
			}
		}
		public override void OnRemoveConnection(NodePort port)
		{
			if (port.node != this)
			{
				return;
			}
			BubbleWord bubble = GetBubbleWord(port.fieldName);
			if (null == bubble)
			{
				return;
			}
			// Recomputes from the connections that remain, rather than removing a single entry.
			CheckDialogBubbleTip(bubble, port);
		}
		private BubbleWord GetBubbleWord(string portName)
		{
			foreach (var bubble in m_BubbleWords)
			{
				if (bubble.m_PortName == portName)
				{
					return bubble;
				}
			}
			return null;
		}

        public void CheckDialogBubbleTip(BubbleWord bubble, NodePort port)
		{
			if (null == bubble)
            {
                return;
            }
            if (port == null)
            {
                // A null port means the caller is validating, so the port is found again from the
                // bubble's stored name.
                port = GetPort(bubble.m_PortName);
                if (port == null)
                {
                    return;
                }
            }
            // The list is cleared first so it reflects only the current links and does not pile up
            // duplicates when validation runs again.
            bubble.m_TipTasks.Clear();
			for (int i = 0; i < port.ConnectionCount; i++)
			{
				NodePort conn = port.GetConnection(i);
				if (conn == null)
				{
					continue;
				}
                TaskNode task = conn.node as TaskNode;
                if (null == task)
                {
                    continue;
                }
				if (conn.fieldName == "ActivePoint")
				{
					bubble.m_TipTasks.Add(task);
				}
                else if (conn.fieldName == "m_TipNext")
                {
                    task.FillNextRelateTasks(ref bubble.m_TipTasks);
                }
            }
        }
		/// <summary>
		/// Unity calls OnValidate in the editor after loading or inspector edits, which keeps every
		/// bubble's tips in line with the graph.
		/// </summary>
		private void OnValidate()
		{
			if (null == m_BubbleWords)
			{
				return;
			}
			foreach (var bubble in m_BubbleWords)
			{
				CheckDialogBubbleTip(bubble, null);
			}
		}
	}

}
