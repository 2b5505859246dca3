/*
 * Option-selector graph node that owns a protobuf optional-dialog record keyed by the data id.
 * Every port reports the value feeding its m_ActivePoint input, and validation renames the node to
 * match its dialog id.
 */
using UnityEngine;
using XNode;
using IxneLix.Common.Config;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#FFCCCCAA"), XNode.Node.NodeWidth(260), XNode.Node.CreateNodeMenu("Dialog/Create Option Selector（多选一配置）")]
	public class OptionSelectNode : TaskNodeBase
	{
		[Input(ShowBackingValue.Always, ConnectionType.Multiple)]
		public string m_ActivePoint;

		[HideInInspector]
		public PBOptionalDialog m_OptionData;

		protected override void OnCreateDataNode(int dataId)
		{
			base.OnCreateDataNode(dataId);
			m_OptionData = new PBOptionalDialog();
			m_OptionData.dialog_id = dataId;
		}

		public override object GetValue(NodePort port)
		{
			// Returns the value connected to m_ActivePoint whatever port is asked, and null when
			// nothing is connected.
			return GetInputValue<object>("m_ActivePoint", null);
		}
		public int GetDialogId()
		{
			return m_OptionData.dialog_id;
		}

		private void OnValidate()
		{
			if (null == m_OptionData)
			{
				return;
			}
			// Keeps the node name in step with later id edits, so dialog id 7 gives
			// "OptionSelectNode.7".
			name = string.Format("{0}.{1}", GetType().Name, m_OptionData.dialog_id);
		}
	}
}
