/*
 * Editor graph node for an action, holding a prefab, a layer name, texture sizes, a color, a
 * texture and a dialog fragment. When its data is created, it marks the task sheet as a milestone
 * that fires on task progress points and pays out coins.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace TaskLogic
{
	[XNode.Node.NodeTint("#FFCCFF"), XNode.Node.NodeWidth(400), XNode.Node.CreateNodeMenu("")]
	public class ActionNode : TaskNode
	{
        public GameObject				ActivePrefab = null;
        public string					Layer;
        public int						TextureSize;
        public int						FriendlyTextureSize;
        public Color					m_Color;
		public Texture					m_Texture = null;
		public IxneLix.Common.Config.PBDialogFragment m_Action;
        private static int[]			textureSizes = new int[] { 256, 512, 1024 };

		static List<string>				GetLayers()
        {
            // Checks all 32 Unity layer slots and keeps only the ones that have a name, so a
            // project that names only layers 0 and 5 gets two entries.
            return Enumerable.Range(0, 32).Select(LayerMask.LayerToName).Where(s => s.Length>0).ToList();
        }
        protected override void OnCreateDataNode(int dataId)
		{
			m_Data.task_type = ETaskType.Task_Milestone;
			m_Data.event_code = ETriggerEvent.Event_TaskProgressPoint;
			m_Data.reward_type = EItemType.Item_Coin;
		}
	}

}
