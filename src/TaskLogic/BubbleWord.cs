/*
 * Asset holding a bubble sprite, its text, its port name and its tip tasks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TaskLogic
{
	public class BubbleWord:ScriptableObject
	{
		public Sprite m_BubbleBox = null;
		public string m_Word;
		public string m_PortName;
		public List<TaskNode> m_TipTasks = new List<TaskNode>();
	}

}
