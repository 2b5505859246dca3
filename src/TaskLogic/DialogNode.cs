/*
 * Dialog graph nodes, each owning a protobuf dialog fragment whose steps are matched to output
 * ports by m_StepSubNode. Connecting a step's port to a task records tip tasks on that step, and
 * connecting it to an option selector records that as the step's option node. Removing a link, or
 * validation, rebuilds both from the port's remaining connections through CheckDialogPort. The
 * optional variant differs only in allowing five actor slots instead of four, which also makes
 * IsOptionalDialog return true.
 */
using UnityEngine;
using XNode;
using IxneLix.Common.Config;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#EEFF99AA"), XNode.Node.NodeWidth(500), XNode.Node.CreateNodeMenu("Dialog/Create Normal（左右4人对话）")]
	[System.Serializable]
	public class DialogNode : TaskNodeBase
	{
        public enum EBackgoundImgPos
        {
            Backgroud_None = 0,
            Backgroud_FullScreen, //全屏
            Backgroud_LeftAligned, //左对齐 
            Backgroud_RightAligend, //右对齐
        }
        [HideInInspector]
        public EBackgoundImgPos m_BackgoundImgPos;
        [HideInInspector]
        public Texture m_BackgroundImage = null;

        [Input(ShowBackingValue.Always, ConnectionType.Multiple)]
		public string m_ActivePoint;

		public const string ACTIVE_POINT_NAME = "m_ActivePoint";

		[HideInInspector]
		public PBDialogFragment m_DialogData;

		/// <summary>
		/// Sets how many actor slots a new fragment gets, and IsOptionalDialog compares against it.
		/// </summary>
		protected virtual int GetMaxCharacter()
		{
			return 4;
		}
		public bool IsOptionalDialog()
		{
			return GetMaxCharacter() > 4;
		}

		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_DialogData = new PBDialogFragment();
			m_DialogData.dialog_id = dataId;
			// Pads the actor list with empty actors until it holds the maximum, so a normal dialog
			// ends with 4 and an optional one with 5.
			while (m_DialogData.actors.Count < GetMaxCharacter())
			{
				m_DialogData.actors.Add(new PBActionCharacter());
			}
		}

		public override object GetValue(NodePort port)
		{
			// Returns null when the port's first connection loops back to this node. Otherwise it
			// returns the words of the step bound to the port, or null if no step matches.
			if (port.IsConnected && port.Connection.node == this)
			{
				return null;
			}
			PBDialogStep step = GetDialogStep(port.fieldName);
			if (step == null)
			{
				return null;
			}
			return step.words;
		}
		public int GetDialogId()
		{
			return m_DialogData.dialog_id;
		}
		public bool HasBackground()
		{
			return m_BackgoundImgPos != EBackgoundImgPos.Backgroud_None;
		}

		public override void OnCreateConnection(NodePort from, NodePort to)
		{
			if (from.node != this)
			{
				return;
			}
			PBDialogStep step = GetDialogStep(from.fieldName);
			if (step == null)
			{
				return;
			}
			// Task targets are checked before option selectors, so a link adds to the tips or sets
			// the option node, never both.
			TaskNode task = to.node as TaskNode;
			if (null != task)
			{
				if (to.fieldName == "ActivePoint")
				{
					step.m_TipTasks.Add(task);
				}
				else
				{
					// Any task input other than ActivePoint, such as m_TipNext, adds the tips
					// reachable through that task's m_NextTask.
					task.FillNextRelateTasks(ref step.m_TipTasks);
				}
				return;
			}
			OptionSelectNode option = to.node as OptionSelectNode;
			if (null != option)
			{
				step.m_OptionNode = option;
			}
		}
		public override void OnRemoveConnection(NodePort port)
		{
			if (port.node != this)
			{
				return;
			}
			// The active-point input is not tied to any step, so removing a link there has nothing
			// to rebuild.
			if (port.fieldName == ACTIVE_POINT_NAME)
			{
				return;
			}
			PBDialogStep step = GetDialogStep(port.fieldName);
			if (step == null)
			{
				return;
			}
			CheckDialogPort(step, port);
		}
		public void CheckDialogPort(PBDialogStep dialogStep, NodePort port)
		{
			if (dialogStep == null)
			{
				return;
			}
			if (port == null)
			{
				// A null port means validation, so the port is found again from the step's stored
				// port name.
				port = GetPort(dialogStep.m_StepSubNode);
				if (port == null)
				{
					return;
				}
			}
			// Both fields are reset first so they reflect only the current links. If several
			// option selectors are connected, the last one visited is kept.
			dialogStep.m_TipTasks.Clear();
			dialogStep.m_OptionNode = null;
			for (int i = 0; i < port.ConnectionCount; i++)
			{
				NodePort conn = port.GetConnection(i);
				if (conn == null)
				{
					continue;
				}
				OptionSelectNode option = conn.node as OptionSelectNode;
				if (null != option)
				{
					dialogStep.m_OptionNode = option;
					continue;
				}
				TaskNode task = conn.node as TaskNode;
				if (null == task)
				{
					continue;
				}
				if (conn.fieldName == "ActivePoint")
				{
					dialogStep.m_TipTasks.Add(task);
				}
				else
				{
					task.FillNextRelateTasks(ref dialogStep.m_TipTasks);
				}
			}
		}
		private PBDialogStep GetDialogStep(string portName)
		{
			foreach (var step in m_DialogData.steps)
			{
				if (step.m_StepSubNode == portName)
				{
					return step;
				}
			}
			return null;
		}
		/// <summary>
		/// Unity calls OnValidate in the editor, and this re-derives the tips and option node of
		/// every step.
		/// </summary>
		private void OnValidate()
		{
			if (null == m_DialogData)
			{
				return;
			}
			foreach (PBDialogStep step in m_DialogData.steps)
			{
				CheckDialogPort(step, null);
			}
		}
	}

    [XNode.Node.NodeTint("#66CCBBAA"), XNode.Node.NodeWidth(560), XNode.Node.CreateNodeMenu("Dialog/Create Optional（带选项的5人对话）")]
    public class OptionalDialogNode : DialogNode
    {
		/// <summary>
		/// Five slots make this node count as an optional dialog and give its fragment five actors.
		/// </summary>
		protected override int GetMaxCharacter()
		{
			return 5;
		}
	}
}
