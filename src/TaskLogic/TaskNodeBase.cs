/*
 * Defines the node bases for both graphs and the character graph itself. TaskNodeBase exposes
 * CreateDataNode, which runs an overridable hook that stores the data id and names the node after
 * its type and id. CharacterGraph adds or copies a node through xNode, then runs CharNodeBase's
 * parameterless hook on it when the cast succeeds. Because of this, a copied character node gets
 * its data created again instead of keeping only what the copy carried over.
 */
using System;
using IxneLix.Common.Config;
using UnityEngine;
using XNode;
using ProtoBuf;

namespace TaskLogic
{
	[XNode.Node.CreateNodeMenu("")]
	public class TaskNodeBase : XNode.Node
	{
		[HideInInspector]
		public int m_DataId;

		protected override void Init()
		{
			base.Init();
		}
		public void CreateDataNode(int dataId = 0)
		{
			OnCreateDataNode(dataId);
		}
		protected virtual void OnCreateDataNode(int dataId)
		{
			m_DataId = dataId;
			// A QuestNode created with id 42 is named "QuestNode.42", and the default id 0 gives
			// "QuestNode.0".
			name = string.Format("{0}.{1}", GetType().Name, dataId);
		}
	}

	[CreateAssetMenu]
	public class CharacterGraph : XNode.NodeGraph
	{
		public override XNode.Node AddNode(Type type)
		{
			PBGUIDCreateRequest data = new PBGUIDCreateRequest();
			CharNodeBase node = base.AddNode(type) as CharNodeBase;
			if (null != node)
			{
				node.CreateDataNode();
			}
			return node;
		}

		public override XNode.Node CopyNode(XNode.Node original)
		{
			// The copy goes through the same data hook as a newly added node.
			CharNodeBase node = base.CopyNode(original) as CharNodeBase;
			if (null != node)
			{
				node.CreateDataNode();
			}
			return node;
		}
	}

    [XNode.Node.CreateNodeMenu("")]
    public class CharNodeBase : XNode.Node
    {
		public void CreateDataNode()
        {
            OnCreateDataNode();
        }
        protected virtual void OnCreateDataNode()
        {
        }
    }
}
