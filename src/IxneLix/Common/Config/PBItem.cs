/*
 * Declares four config records with no logic. An item sheet is keyed by sheet_id and item_type,
 * and a packed item adds unit_num to an item_sheet_id and type. An event trigger holds event_code,
 * relate_id and amount, and a library sorts PBTaskSheet entries into four lists. Every member
 * carries both a protobuf-net tag and an XmlSerializer name, so one record can be loaded from
 * either binary or XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBItemSheet")]
    [XmlType(TypeName = @"PBItemSheet")]
	public class PBItemSheet
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"sheet_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("sheet_id")]
        public int sheet_id;

        /// <summary>
        /// Enum members are stored as their integer value; Item_None is the declared default, so
        /// protobuf-net omits it on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(EItemType.Item_None)]

        [XmlAttribute("item_type")]
        public EItemType item_type;

	}

    [global::System.Serializable, ProtoContract(Name = @"PBPackedItem")]
    [XmlType(TypeName = @"PBPackedItem")]
	public class PBPackedItem
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"item_sheet_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("item_sheet_id")]
        public int item_sheet_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"unit_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("unit_num")]
        public int unit_num;

        /// <summary>
        /// Members are matched on the wire by tag number, not by declaration order, so renumbering
        /// a tag stops older binary data from reading into this field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(EItemType.Item_None)]

        [XmlAttribute("item_type")]
        public EItemType item_type;

	}

    [global::System.Serializable, ProtoContract(Name = @"PBEventTrigger")]
    [XmlType(TypeName = @"PBEventTrigger")]
	public class PBEventTrigger
	{
		
        /// <summary>
        /// Event_None is the declared default and is not written by protobuf-net; relate_id and
        /// amount likewise drop out when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"event_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETriggerEvent.Event_None)]

        [XmlAttribute("event_code")]
        public ETriggerEvent event_code;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"relate_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("relate_id")]
        public int relate_id;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("amount")]
        public int amount;

	}

    [global::System.Serializable, ProtoContract(Name = @"PBTaskSheetLib")]
    [XmlType(TypeName = @"PBTaskSheetLib")]
	public class PBTaskSheetLib
	{
		
        /// <summary>
        /// Each list starts empty, so it is not null on a new instance, and protobuf-net adds
        /// decoded entries to it. In XML each entry is a sibling element named milestones with no
        /// wrapper, placed by Order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"milestones", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("milestones", Order = 1)]
		public List<PBTaskSheet> milestones = new List<PBTaskSheet>();

        
        [global::ProtoBuf.ProtoMember(2, Name = @"quests", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("quests", Order = 2)]
		public List<PBTaskSheet> quests = new List<PBTaskSheet>();

        
        [global::ProtoBuf.ProtoMember(3, Name = @"stories", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("stories", Order = 3)]
		public List<PBTaskSheet> stories = new List<PBTaskSheet>();

        
        [global::ProtoBuf.ProtoMember(4, Name = @"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("achievements", Order = 4)]
		public List<PBTaskSheet> achievements = new List<PBTaskSheet>();

	}
}
