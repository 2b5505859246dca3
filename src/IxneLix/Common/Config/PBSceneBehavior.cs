/*
 * Declares the dialog data behind scene behaviors. A behavior lists dialog ids and bubble words, a
 * dialog fragment groups its actors and ordered steps, and optional dialogs offer options that
 * carry a sub_dialog_id and node tag. Tagged members hold data loaded from binary or XML. The
 * m_-prefixed fields have no ProtoMember and link to TaskLogic nodes and Unity objects that
 * protobuf-net does not fill. PBDialogStep turns its anim_type and facing flag into an animation
 * name, and PBActionCharacter passes icon lookup to its linked CharacterNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBSceneBehavior")]
    [XmlType(TypeName = @"PBSceneBehavior")]
	public class PBSceneBehavior
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"behavior_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("behavior_id")]
        public int behavior_id;

        
        /// <summary>
        /// Here dialog_id is a list of strings, unlike the int dialog_id on PBDialogFragment and
        /// PBOptionalDialog; the two are not interchangeable.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"dialog_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("dialog_id", Order = 2)]
		public List<string> dialog_id = new List<string>();

        
        [global::ProtoBuf.ProtoMember(3, Name = @"bubble_words", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("bubble_words", Order = 3)]
		public List<string> bubble_words = new List<string>();

	}

    [global::System.Serializable, ProtoContract(Name = @"PBDialogFragment")]
    [XmlType(TypeName = @"PBDialogFragment")]
	public class PBDialogFragment
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dialog_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("dialog_id")]
        public int dialog_id;

        
        /// <summary>
        /// Actors and steps keep their serialized order, and both start as empty lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"actors", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("actors", Order = 2)]
		public List<PBActionCharacter> actors = new List<PBActionCharacter>();

        
        [global::ProtoBuf.ProtoMember(3, Name = @"steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("steps", Order = 3)]
		public List<PBDialogStep> steps = new List<PBDialogStep>();

	}

    [global::System.Serializable, ProtoContract(Name = @"PBActionCharacter")]
    [XmlType(TypeName = @"PBActionCharacter")]
	public class PBActionCharacter
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("char_id")]
        public int char_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(EDialogLocation.Loc_None)]

        [XmlAttribute("location")]
        public EDialogLocation location;


        /// <summary>
        /// Not tagged, so protobuf-net never fills it; until something assigns it, GetCharIcon
        /// returns null.
        /// </summary>
        public TaskLogic.CharacterNode m_CharNode;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("background")]
        public string background = string.Empty;

        /// <summary>
        /// Callers must handle a null Texture, which comes back whenever m_CharNode is unset.
        /// </summary>
        public UnityEngine.Texture GetCharIcon()
        {
            if (null == m_CharNode)
            {
                return null;
            }

            return m_CharNode.GetCharIcon();
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"PBDialogStep")]
    [XmlType(TypeName = @"PBDialogStep")]
	public class PBDialogStep
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"pos_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("pos_index")]
        public int pos_index;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"anim_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETalkAnim.Anim_None)]

        [XmlAttribute("anim_type")]
        public ETalkAnim anim_type;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"box_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("box_index")]
        public int box_index;

        /// <summary>
        /// option_group is serialized, but HasOptions looks only at m_OptionNode, not at this
        /// value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"option_group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(0)]

        [XmlAttribute("option_group")]
        public int option_group;


        /// <summary>
        /// FormerlySerializedAs lets Unity's serializer load values saved under the name
        /// m_OptionNode into this string field, which is separate from the m_OptionNode node field
        /// below.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_OptionNode")]
        public string m_StepSubNode;

        /// <summary>
        /// These m_ fields carry no ProtoMember, so protobuf-net leaves them at their defaults when
        /// loading binary config.
        /// </summary>
        public UnityEngine.Sprite m_DialogBox;

        /// <summary>
        /// Read by GetSpineAnimationName to pick between the Player and Character suffix.
        /// </summary>
        public bool m_FaceToPlayer;

        public string m_AnimName2D;

        public TaskLogic.CharacterNode m_AnimChar;

        public string m_AnimName;

        public int m_MoveWayPoint;

        public int m_TurnAroundPoint;

        public TaskLogic.OptionSelectNode m_OptionNode;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"words", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("words")]
        public string words = string.Empty;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"box_style", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("box_style")]
        public string box_style = string.Empty;

        /// <summary>
        /// auto_next defaults to true in both the initializer and DefaultValue, so a true value is
        /// omitted on write and a missing field reads back true. If the two differed, omitted
        /// values would change on a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"auto_next", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(true)]

        [XmlAttribute("auto_next")]
        public bool auto_next = true;

        /// <summary>
        /// Holds task ids from data; m_TipTasks below holds node objects and is not serialized by
        /// protobuf-net, and nothing here keeps the two lists in step.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"tip_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("tip_task_id", Order = 7)]
		public List<int> tip_task_id = new List<int>();


        public List<TaskLogic.TaskNode> m_TipTasks = new List<TaskLogic.TaskNode>();

        /// <summary>
        /// True only when an OptionSelectNode is linked; a step loaded purely from protobuf data
        /// has no such link, so it reports false.
        /// </summary>
        public bool HasOptions()
        {
            return null != m_OptionNode;
        }

        /// <summary>
        /// Builds "&lt;type&gt;_&lt;facing&gt;" from the enum name: anim_type's name is split on
        /// '_' and the second part is the type, so Anim_None gives None. forceNeutral, or a name
        /// with no '_' such as an undefined value printed as a number, gives Neutral. opposite
        /// flips m_FaceToPlayer: with m_FaceToPlayer true, opposite false yields None_Player and
        /// opposite true yields None_Character.
        /// </summary>
        public string GetSpineAnimationName(bool forceNeutral = false, bool opposite = false)
        {
            string[] aniNames = anim_type.ToString().Split(new[] { '_' });
            // Only the second segment counts, so a name like X_Y_Z yields Y.
            string nameType = forceNeutral || aniNames.Length < 2 ? "Neutral" : aniNames[1];
            bool mirrorType = opposite ? !m_FaceToPlayer : m_FaceToPlayer;
            string lookType = mirrorType ? "Player" : "Character";
            return string.Format("{0}_{1}", nameType, lookType);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"PBOptionalDialog")]
    [XmlType(TypeName = @"PBOptionalDialog")]
	public class PBOptionalDialog
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dialog_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("dialog_id")]
        public int dialog_id;

        
        /// <summary>
        /// talker is a nested element, not an attribute; a null talker matches the default and is
        /// not written by protobuf-net.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"talker", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]

        [XmlElement("talker", Order = 2)]
        public PBActionCharacter talker;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"words", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("words")]
        public string words = string.Empty;

        
        /// <summary>
        /// Options keep their serialized order, and in XML each one is a separate options element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"options", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("options", Order = 5)]
		public List<PBDialogOption> options = new List<PBDialogOption>();

	}

    [global::System.Serializable, ProtoContract(Name = @"PBDialogOption")]
    [XmlType(TypeName = @"PBDialogOption")]
	public class PBDialogOption
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"option_words", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("option_words")]
        public string option_words = string.Empty;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"node_tag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("node_tag")]
        public string node_tag = string.Empty;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"sub_dialog_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("sub_dialog_id")]
        public int sub_dialog_id;


        /// <summary>
        /// m_NextTask and m_OptionSubNode have no ProtoMember, so protobuf-net leaves them null;
        /// only the tagged members come from binary data.
        /// </summary>
        public TaskLogic.TaskNodeBase m_NextTask;

        public string m_OptionSubNode;

        [global::ProtoBuf.ProtoMember(3, Name = @"tip_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("tip_task_id", Order = 3)]
		public List<int> tip_task_id = new List<int>();

    }

    [global::System.Serializable, ProtoContract(Name = @"PBAnimInfo")]
    [XmlType(TypeName = @"PBAnimInfo")]
	public class PBAnimInfo
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"anim_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETalkAnim.Anim_None)]

        [XmlAttribute("anim_type")]
        public ETalkAnim anim_type;

        /// <summary>
        /// loop is tag 3 and anim_name tag 2; the tags, not the declaration order, decide the
        /// protobuf wire layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"loop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]

        [XmlAttribute("loop")]
        public bool loop;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"anim_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("anim_name")]
        public string anim_name = string.Empty;

	}
}
