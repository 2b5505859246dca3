#pragma warning disable 1591, 0612

using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Chip kinds. Level XML stores the names, chips_definition and protobuf the numbers; CT_None (0) is an unset kind.
    /// </summary>
    [ProtoContract(Name = "EChipType")]
    [XmlType(TypeName = "EChipType")]
    public enum EChipType
    {
        /// <summary>
        /// The Value given to ProtoEnum is the number protobuf writes, and the XmlEnum text is what
        /// XML writes; changing either changes how data already stored decodes. Members run without
        /// gaps from 0 to 38.
        /// </summary>
        [ProtoEnum(Name = "CT_None", Value = 0)]
        [XmlEnum("CT_None")]
        CT_None = 0,
        /// <summary>
        /// XmlSerializer rejects on read any chip_type text that matches no XmlEnum name here, so a
        /// new kind has to exist in this enum before XML using it is loaded.
        /// </summary>
        [ProtoEnum(Name = "CT_Background", Value = 1)]
        [XmlEnum("CT_Background")]
        CT_Background = 1,
        [ProtoEnum(Name = "CT_Cell", Value = 2)]
        [XmlEnum("CT_Cell")]
        CT_Cell = 2,
        [ProtoEnum(Name = "CT_Color", Value = 3)]
        [XmlEnum("CT_Color")]
        CT_Color = 3,
        [ProtoEnum(Name = "CT_Bonus", Value = 4)]
        [XmlEnum("CT_Bonus")]
        CT_Bonus = 4,
        [ProtoEnum(Name = "CT_Block", Value = 5)]
        [XmlEnum("CT_Block")]
        CT_Block = 5,
        [ProtoEnum(Name = "CT_Wall", Value = 6)]
        [XmlEnum("CT_Wall")]
        CT_Wall = 6,
        [ProtoEnum(Name = "CT_Gravity", Value = 7)]
        [XmlEnum("CT_Gravity")]
        CT_Gravity = 7,
        [ProtoEnum(Name = "CT_BirthPoint", Value = 8)]
        [XmlEnum("CT_BirthPoint")]
        CT_BirthPoint = 8,
        [ProtoEnum(Name = "CT_BirthPointWeight", Value = 9)]
        [XmlEnum("CT_BirthPointWeight")]
        CT_BirthPointWeight = 9,
        [ProtoEnum(Name = "CT_BirthPointLoop", Value = 10)]
        [XmlEnum("CT_BirthPointLoop")]
        CT_BirthPointLoop = 10,
        [ProtoEnum(Name = "CT_InitRandom", Value = 11)]
        [XmlEnum("CT_InitRandom")]
        CT_InitRandom = 11,
        [ProtoEnum(Name = "CT_InitGroup", Value = 12)]
        [XmlEnum("CT_InitGroup")]
        CT_InitGroup = 12,
        [ProtoEnum(Name = "CT_Henhouse", Value = 13)]
        [XmlEnum("CT_Henhouse")]
        CT_Henhouse = 13,
        [ProtoEnum(Name = "CT_CollectionEntry", Value = 14)]
        [XmlEnum("CT_CollectionEntry")]
        CT_CollectionEntry = 14,
        [ProtoEnum(Name = "CT_Collection", Value = 15)]
        [XmlEnum("CT_Collection")]
        CT_Collection = 15,
        [ProtoEnum(Name = "CT_Portal", Value = 16)]
        [XmlEnum("CT_Portal")]
        CT_Portal = 16,
        [ProtoEnum(Name = "CT_PortalIn", Value = 17)]
        [XmlEnum("CT_PortalIn")]
        CT_PortalIn = 17,
        [ProtoEnum(Name = "CT_PortalOut", Value = 18)]
        [XmlEnum("CT_PortalOut")]
        CT_PortalOut = 18,
        [ProtoEnum(Name = "CT_ConveyorBelt", Value = 19)]
        [XmlEnum("CT_ConveyorBelt")]
        CT_ConveyorBelt = 19,
        [ProtoEnum(Name = "CT_ConveyorBeltLink", Value = 20)]
        [XmlEnum("CT_ConveyorBeltLink")]
        CT_ConveyorBeltLink = 20,
        [ProtoEnum(Name = "CT_Gnomes", Value = 21)]
        [XmlEnum("CT_Gnomes")]
        CT_Gnomes = 21,
        [ProtoEnum(Name = "CT_RedCarpet", Value = 22)]
        [XmlEnum("CT_RedCarpet")]
        CT_RedCarpet = 22,
        [ProtoEnum(Name = "CT_RedCarpetPath", Value = 23)]
        [XmlEnum("CT_RedCarpetPath")]
        CT_RedCarpetPath = 23,
        [ProtoEnum(Name = "CT_RedCarpetEnd", Value = 24)]
        [XmlEnum("CT_RedCarpetEnd")]
        CT_RedCarpetEnd = 24,
        /// <summary>
        /// CT_Case2x2, CT_Case2x1 and CT_Case1x2 are three separate values at 25 to 27; the enum
        /// itself carries no size data, only the kind.
        /// </summary>
        [ProtoEnum(Name = "CT_Case2x2", Value = 25)]
        [XmlEnum("CT_Case2x2")]
        CT_Case2x2 = 25,
        [ProtoEnum(Name = "CT_Case2x1", Value = 26)]
        [XmlEnum("CT_Case2x1")]
        CT_Case2x1 = 26,
        [ProtoEnum(Name = "CT_Case1x2", Value = 27)]
        [XmlEnum("CT_Case1x2")]
        CT_Case1x2 = 27,
        [ProtoEnum(Name = "CT_Mailbox", Value = 28)]
        [XmlEnum("CT_Mailbox")]
        CT_Mailbox = 28,
        [ProtoEnum(Name = "CT_Camera", Value = 29)]
        [XmlEnum("CT_Camera")]
        CT_Camera = 29,
        [ProtoEnum(Name = "CT_TargetOnly", Value = 30)]
        [XmlEnum("CT_TargetOnly")]
        CT_TargetOnly = 30,
        [ProtoEnum(Name = "CT_Jelly", Value = 31)]
        [XmlEnum("CT_Jelly")]
        CT_Jelly = 31,
        [ProtoEnum(Name = "CT_Recycle", Value = 32)]
        [XmlEnum("CT_Recycle")]
        CT_Recycle = 32,
        [ProtoEnum(Name = "CT_Leaves", Value = 33)]
        [XmlEnum("CT_Leaves")]
        CT_Leaves = 33,
        [ProtoEnum(Name = "CT_Foam", Value = 34)]
        [XmlEnum("CT_Foam")]
        CT_Foam = 34,
        [ProtoEnum(Name = "CT_NoReshuffle", Value = 35)]
        [XmlEnum("CT_NoReshuffle")]
        CT_NoReshuffle = 35,
        [ProtoEnum(Name = "CT_NoMatch", Value = 36)]
        [XmlEnum("CT_NoMatch")]
        CT_NoMatch = 36,
        [ProtoEnum(Name = "CT_NoBoosters", Value = 37)]
        [XmlEnum("CT_NoBoosters")]
        CT_NoBoosters = 37,
        /// <summary>
        /// CT_Area is the last member at 38; a new kind numbered 39 or above leaves every stored
        /// number meaning what it did.
        /// </summary>
        [ProtoEnum(Name = "CT_Area", Value = 38)]
        [XmlEnum("CT_Area")]
        CT_Area = 38
    }

    /// <summary>
    /// Chip colours; only chips of the same colour other than Color_None match.
    /// </summary>
    [ProtoContract(Name = "EColor")]
    [XmlType(TypeName = "EColor")]
    public enum EColor
    {
        /// <summary>
        /// Color_None is 0, the value an unset or absent color field reads back as; the six colours
        /// that follow are 1 to 6.
        /// </summary>
        [ProtoEnum(Name = "Color_None", Value = 0)]
        [XmlEnum("Color_None")]
        Color_None = 0,
        /// <summary>
        /// Binary data stores the number 1 for this colour, while XML stores the text Color_Red.
        /// </summary>
        [ProtoEnum(Name = "Color_Red", Value = 1)]
        [XmlEnum("Color_Red")]
        Color_Red = 1,
        [ProtoEnum(Name = "Color_Green", Value = 2)]
        [XmlEnum("Color_Green")]
        Color_Green = 2,
        [ProtoEnum(Name = "Color_Blue", Value = 3)]
        [XmlEnum("Color_Blue")]
        Color_Blue = 3,
        [ProtoEnum(Name = "Color_Yellow", Value = 4)]
        [XmlEnum("Color_Yellow")]
        Color_Yellow = 4,
        [ProtoEnum(Name = "Color_Purple", Value = 5)]
        [XmlEnum("Color_Purple")]
        Color_Purple = 5,
        [ProtoEnum(Name = "Color_Orange", Value = 6)]
        [XmlEnum("Color_Orange")]
        Color_Orange = 6
    }
    
    //One chip kind of chips_definition. show_layer, destroy_priority and properties are filled in by LevelController.Init.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBChip")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBChip")]
    public class PBChip
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before
        /// filling its fields, and protobuf-net also builds instances through it.
        /// </summary>
        public PBChip() {}
        
        /// <summary>
        /// Every uint and enum field here uses TwosComplement, which for these types is a plain
        /// varint: values below 128 take one byte and larger ones up to five.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public uint chip_id;
        
        /// <summary>
        /// Reads back as CT_None when absent, since that is both the DefaultValue and the enum's
        /// zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"chip_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EChipType.CT_None)]
        [global::System.Xml.Serialization.XmlAttribute("chip_type")]
        public EChipType chip_type;
        
        /// <summary>
        /// 0 doubles as the default and is not written, so group 0 and a missing group_index read
        /// back the same after a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"group_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("group_index")]
        public uint group_index;
        
        /// <summary>
        /// bonus_type, color and chip_type are independent fields; nothing in this class ties a
        /// bonus type or colour to a particular chip kind.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bonus_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EBonusType.Bonus_None)]
        [global::System.Xml.Serialization.XmlAttribute("bonus_type")]
        public EBonusType bonus_type;
        
        /// <summary>
        /// Left at Color_None when absent or written as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EColor.Color_None)]
        [global::System.Xml.Serialization.XmlAttribute("color")]
        public EColor color;
        
        /// <summary>
        /// collapsed_chip_id and downgrade_chip_id are plain numbers; nothing in this class checks
        /// that they match the chip_id of any PBChip, and both read as 0 when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"collapsed_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("collapsed_chip_id")]
        public uint collapsed_chip_id;
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"downgrade_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("downgrade_chip_id")]
        public uint downgrade_chip_id;
        
        /// <summary>
        /// Repeated strings, one XML element per entry in list order; protobuf-net appends read
        /// entries to the list created here. Order 8 places these elements before properties (Order
        /// 11) in XML.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name=@"grade_resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("grade_resource", Order = 8)]
        public global::System.Collections.Generic.List<string> grade_resource = new global::System.Collections.Generic.List<string>();
        
        /// <summary>
        /// show_layer and destroy_priority are uints with a 0 default, so data that leaves them out
        /// reads them as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"show_layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("show_layer")]
        public uint show_layer;
        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"destroy_priority", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("destroy_priority")]
        public uint destroy_priority;
        
        /// <summary>
        /// Nested record with its own chip_id and chip_type; null when the data has no properties
        /// element, and left out of both formats when written while null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("properties", Order = 11)]
        public PBChipProperties properties;
        
    }
    
    //Behaviour flags of the chip with the same chip_id.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBChipProperties")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBChipProperties")]
    public class PBChipProperties
    {
        /// <summary>
        /// A new instance has every flag false, the same state as a record read with no attributes
        /// at all.
        /// </summary>
        public PBChipProperties() {}
        
        /// <summary>
        /// chip_id and chip_type repeat the owning PBChip's values; nothing here keeps the two in
        /// step.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public uint chip_id;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"chip_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EChipType.CT_None)]
        [global::System.Xml.Serialization.XmlAttribute("chip_type")]
        public EChipType chip_type;
        
        /// <summary>
        /// Every flag uses DefaultValue(false), so XmlSerializer and protobuf-net both omit flags
        /// that are false; a written record lists only its true flags, and reading treats any
        /// missing flag as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"interactive", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("interactive")]
        public bool interactive;
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"falling", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("falling")]
        public bool falling;
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"colored", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("colored")]
        public bool colored;
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"block_swap", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_swap")]
        public bool block_swap;
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"block_move", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_move")]
        public bool block_move;
        
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"block_match", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_match")]
        public bool block_match;
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"auto_filling", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("auto_filling")]
        public bool auto_filling;
        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"match_damage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("match_damage")]
        public bool match_damage;
        
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"explosion_damage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("explosion_damage")]
        public bool explosion_damage;
        
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"wind_damage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("wind_damage")]
        public bool wind_damage;
        
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"hummer_damage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("hummer_damage")]
        public bool hummer_damage;
        
        /// <summary>
        /// Protobuf tag 14 alone identifies this flag in binary data, while XML matches the
        /// XmlAttribute text letter for letter; renaming the C# field changes neither, but editing
        /// that text stops existing XML from setting the flag, which then reads as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"reshulffle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("reshulffle")]
        public bool reshulffle;
        
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"multigrades", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("multigrades")]
        public bool multigrades;
        
        /// <summary>
        /// block_damage_u and block_damage_t are separate flags at tags 16 and 17; tag numbers, not
        /// field order, define the protobuf layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"block_damage_u", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_damage_u")]
        public bool block_damage_u;
        
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"block_damage_t", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_damage_t")]
        public bool block_damage_t;
        
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"block_rainbow_select", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("block_rainbow_select")]
        public bool block_rainbow_select;
        
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"ending_destroy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("ending_destroy")]
        public bool ending_destroy;
        
        /// <summary>
        /// target is the last flag, at tag 20; a new flag needs an unused tag so that older data
        /// keeps decoding the same way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("target")]
        public bool target;
        
    }
    
    //Swap hint settings (document swap_tips).
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBSwapTips")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBSwapTips")]
    public class PBSwapTips
    {
        /// <summary>
        /// Has no members, so any fields present in its data are ignored on read and nothing is
        /// written for it.
        /// </summary>
        public PBSwapTips() {}
        
    }
}
