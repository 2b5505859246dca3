/*
 * Defines serializable entry records for character behavior, each with a rate: actions, tapped
 * reactions, greetings, animations and points. It also defines two character graph nodes.
 * CharacterNode holds a character's display assets, names, texts, ids and lists of those records.
 * CharExpressionNode keeps two boolean lists alongside a CharacterNode reference. Both nodes
 * derive from CharNodeBase, so CharacterGraph runs their data hook when they are added or copied.
 */
using UnityEngine;
using Spine.Unity;
using XNode;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine.Serialization;

[System.Serializable]
public class AvailableAction
{
	public ActionType m_Action;
	public int m_Rate;
}
[System.Serializable]
public class TappedAction
{
	public string		m_Dialogue;
	public string		m_AnimName;
	public int			m_Rate;
	public TappedCondition m_Condition;
}
[System.Serializable]
public class AvailableGreet
{
	public string	m_Sentence;
	public int		m_Rate;
	public GreetCondition m_Condition;
}
[System.Serializable]
public class AvailableAnim
{
	public string	m_AnimName;
	public int		m_Rate;
}
[System.Serializable]
public class AvailablePoint
{
	public int		m_PiontId;
	public int		m_Rate;
}

namespace TaskLogic
{
    [XNode.Node.NodeTint("#FFAF5AFF"), XNode.Node.NodeWidth(1080), XNode.Node.CreateNodeMenu("Character/Create Expression Data")]
    public class CharExpressionNode : CharNodeBase
    {
		public CharacterNode m_Character = null;
		public List<bool> m_Expression2Character;
		public List<bool> m_Expression2Player;
        protected override void OnCreateDataNode()
        {
            base.OnCreateDataNode();
        }
        public int GetIndexByName(string name)
        {
            return 0;
        }
        public string GetNameByIndex(int index)
        {
			return string.Empty;
        }
        public GUIContent[] GetGUIContents(bool face2Player)
        {
			return null;
        }
    }

    [XNode.Node.NodeTint("#CCFF99"), XNode.Node.NodeWidth(300), XNode.Node.CreateNodeMenu("Character/Create New")]
    public class CharacterNode : CharNodeBase
    {
		[HideInInspector]
		public Texture						m_CharHeadIcon;
		[HideInInspector]
		public Texture						m_AnimPreview;
		public string						m_CharName;
		public string						m_NickName;
		public GameObject					m_CharPrefeb;
		public SkeletonDataAsset			m_AnimAvatar;
		public Sprite						m_NameBox;
		public Sprite						m_NameBox2;
		/// <summary>
		/// FormerlySerializedAs lets assets saved under the old field name m_NameBorderColor load
		/// their color into this field.
		/// </summary>
		[FormerlySerializedAs("m_NameBorderColor"), Tooltip("Border color of name box")]
		public Color						m_BorderColor;
		public Sprite						m_ResidentSelect;
		public Sprite						m_ResidentHead;
        public Sprite						m_ResidentSkill;
        public string						m_Title;
        public string						m_Introduce;
        public string						m_SkillIntroduce;
        public int							m_ActionTime;
		[HideInInspector]
		public List<AvailableAction>		m_AvailableActions;
		[HideInInspector]	
		public List<TappedAction>			m_TappedAction;
		[HideInInspector]
		public List<AvailableGreet>			m_AvailableGreet;
		[HideInInspector]
		public List<AvailablePoint>			m_AvailablePoint;
		[HideInInspector]
		public List<AvailableAnim>			m_AvailableAnim;
        public int							m_CharId;
		public int							m_TmpCharId;
        /// <summary>
        /// Left empty, so a node added or copied by CharacterGraph keeps whatever field values
        /// Unity gives it.
        /// </summary>
        protected override void OnCreateDataNode()
		{
		}
		public Texture GetCharIcon()
		{
			// Falls back to the animation preview when no head icon is set, and returns null only
			// if both are missing.
			if (null == m_CharHeadIcon)
			{
				return m_AnimPreview;
			}
			return m_CharHeadIcon;
		}
	}
}
