/*
 * Declares plain data records for game tuning values, level progress, hero and item-chip setups,
 * localized text, level catalogues and recorded board actions. Each record can be read and written
 * by both protobuf-net and XmlSerializer. No type holds logic: each is a set of public fields plus
 * a public parameterless constructor. The records nest: hero lists hold PBHero, a PBHero may hold
 * a PBHeroSkill of up to three PBItemChip, and PBLevelListDetail forms a tree whose leaves are
 * PBLevelSummary. The protobuf tag numbers and the XML names are the stored format, so earlier
 * data reads back correctly only while both stay unchanged.
 */
using System.Collections.Generic;
using System;
using System.Xml;

using ProtoBuf;
using System.Xml.Serialization;
using System.ComponentModel;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A flat set of tuning numbers with no nested records. Every field is optional, so a value
    /// missing from the input keeps its C# default of zero. In XML every field is an attribute, so
    /// the whole config is written as one element with no children.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBGameConfig")]
  [XmlType(TypeName="PBGameConfig")]
    public class PBGameConfig
  {
        /// <summary>
        /// XmlSerializer and protobuf-net both create the object through a public parameterless
        /// constructor before assigning fields. Removing this constructor, or making it non-public,
        /// would stop deserialization of the type.
        /// </summary>
        public PBGameConfig() {}
        
    /// <summary>
    /// DefaultValue matches the field's C# default. protobuf-net therefore skips a non-required
    /// field that holds 0, and XmlSerializer omits the attribute. A reader that finds nothing
    /// leaves the field at 0, so a written 0 and an absent value read back the same. TwosComplement
    /// stores a uint as a plain varint: 16 takes one byte and 300 takes two.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("millisecond_per_frame")]
    [ProtoMember(1, IsRequired = false, Name=@"millisecond_per_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint millisecond_per_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("max_show_layer")]
    [ProtoMember(2, IsRequired = false, Name=@"max_show_layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint max_show_layer;
    /// <summary>
    /// protobuf matches fields only by these tag numbers, not by field names or source order.
    /// Renaming a field is harmless to stored binary data, but changing its number would make old
    /// data land in the wrong field or be skipped.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_spawn_acceleration_additive")]
    [ProtoMember(3, IsRequired = false, Name=@"chip_spawn_acceleration_additive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_spawn_acceleration_additive;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_spawn_acceleration_max_additive")]
    [ProtoMember(4, IsRequired = false, Name=@"chip_spawn_acceleration_max_additive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_spawn_acceleration_max_additive;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_spawn_delta_frame")]
    [ProtoMember(5, IsRequired = false, Name=@"chip_spawn_delta_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_spawn_delta_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_falling_speed")]
    [ProtoMember(6, IsRequired = false, Name=@"chip_falling_speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_falling_speed;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_falling_acceleration_per_frame")]
    [ProtoMember(7, IsRequired = false, Name=@"chip_falling_acceleration_per_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_falling_acceleration_per_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_falling_max_speed")]
    [ProtoMember(8, IsRequired = false, Name=@"chip_falling_max_speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_falling_max_speed;
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_falling_speed_dist_factor")]
    [ProtoMember(9, IsRequired = false, Name=@"chip_falling_speed_dist_factor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_falling_speed_dist_factor;
    [DefaultValue(default(uint))]
    [XmlAttribute("falling_straight_len")]
    [ProtoMember(10, IsRequired = false, Name=@"falling_straight_len", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint falling_straight_len;
    [DefaultValue(default(uint))]
    [XmlAttribute("falling_diagonal_len")]
    [ProtoMember(11, IsRequired = false, Name=@"falling_diagonal_len", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint falling_diagonal_len;
    [DefaultValue(default(uint))]
    [XmlAttribute("cell_state_filled_to_wait_lock_frame")]
    [ProtoMember(12, IsRequired = false, Name=@"cell_state_filled_to_wait_lock_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint cell_state_filled_to_wait_lock_frame;
    /// <summary>
    /// The float fields from here use FixedSize, so each takes four bytes on the wire whatever its
    /// value, unlike the varint uint fields above. XmlSerializer writes them as text in the
    /// attribute.
    /// </summary>
    [DefaultValue(default(float))]
    [XmlAttribute("chip_land_kickback_speed")]
    [ProtoMember(13, IsRequired = false, Name=@"chip_land_kickback_speed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_land_kickback_speed;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_land_kickback_gravity")]
    [ProtoMember(14, IsRequired = false, Name=@"chip_land_kickback_gravity", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_land_kickback_gravity;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_land_punch_dist")]
    [ProtoMember(15, IsRequired = false, Name=@"chip_land_punch_dist", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_land_punch_dist;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_land_punch_vibrato")]
    [ProtoMember(16, IsRequired = false, Name=@"chip_land_punch_vibrato", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_land_punch_vibrato;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_land_punch_time")]
    [ProtoMember(17, IsRequired = false, Name=@"chip_land_punch_time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_land_punch_time;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_diagonal_angle")]
    [ProtoMember(18, IsRequired = false, Name=@"chip_diagonal_angle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_diagonal_angle;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_diagonal_time")]
    [ProtoMember(19, IsRequired = false, Name=@"chip_diagonal_time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_diagonal_time;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_diagonal_land_punch_time")]
    [ProtoMember(20, IsRequired = false, Name=@"chip_diagonal_land_punch_time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_diagonal_land_punch_time;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_diagonal_land_punch_angle")]
    [ProtoMember(21, IsRequired = false, Name=@"chip_diagonal_land_punch_angle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_diagonal_land_punch_angle;
    [DefaultValue(default(float))]
    [XmlAttribute("chip_diagonal_land_punch_vibrato")]
    [ProtoMember(22, IsRequired = false, Name=@"chip_diagonal_land_punch_vibrato", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float chip_diagonal_land_punch_vibrato;
    /// <summary>
    /// The uint fields resume at tag 23 and run on to 27. The numbering does not depend on the type
    /// of the field before it.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("cell_destroy_protect_frame")]
    [ProtoMember(23, IsRequired = false, Name=@"cell_destroy_protect_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint cell_destroy_protect_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("cell_destroy_by_bomb_protect_frame")]
    [ProtoMember(24, IsRequired = false, Name=@"cell_destroy_by_bomb_protect_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint cell_destroy_by_bomb_protect_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("cell_spawn_bonus_frame")]
    [ProtoMember(25, IsRequired = false, Name=@"cell_spawn_bonus_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint cell_spawn_bonus_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("bombbomb_anim_frame")]
    [ProtoMember(26, IsRequired = false, Name=@"bombbomb_anim_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bombbomb_anim_frame;
    [DefaultValue(default(uint))]
    [XmlAttribute("bomb_anim_frame")]
    [ProtoMember(27, IsRequired = false, Name=@"bomb_anim_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bomb_anim_frame;
    /// <summary>
    /// Tag numbering jumps from 27 to 100 here and to 120 further down. The gaps cost nothing on
    /// the wire. A new field needs a number not yet used in this type so it cannot collide with
    /// stored data.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("lives_cd_seconds")]
    [ProtoMember(100, IsRequired = false, Name=@"lives_cd_seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint lives_cd_seconds;
    [DefaultValue(default(uint))]
    [XmlAttribute("max_lives")]
    [ProtoMember(101, IsRequired = false, Name=@"max_lives", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint max_lives;
    [DefaultValue(default(uint))]
    [XmlAttribute("level_cost_lives")]
    [ProtoMember(102, IsRequired = false, Name=@"level_cost_lives", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint level_cost_lives;
    [DefaultValue(default(uint))]
    [XmlAttribute("level_award_lives")]
    [ProtoMember(103, IsRequired = false, Name=@"level_award_lives", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint level_award_lives;
    [DefaultValue(default(uint))]
    [XmlAttribute("buy_lives_once")]
    [ProtoMember(104, IsRequired = false, Name=@"buy_lives_once", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint buy_lives_once;
    [DefaultValue(default(uint))]
    [XmlAttribute("buy_lives_cost")]
    [ProtoMember(105, IsRequired = false, Name=@"buy_lives_cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint buy_lives_cost;
    [DefaultValue(default(uint))]
    [XmlAttribute("gold_base_award")]
    [ProtoMember(120, IsRequired = false, Name=@"gold_base_award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold_base_award;
    [DefaultValue(default(uint))]
    [XmlAttribute("gold_kite_award")]
    [ProtoMember(121, IsRequired = false, Name=@"gold_kite_award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold_kite_award;
    [DefaultValue(default(uint))]
    [XmlAttribute("gold_rocket_award")]
    [ProtoMember(122, IsRequired = false, Name=@"gold_rocket_award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold_rocket_award;
    [DefaultValue(default(uint))]
    [XmlAttribute("gold_bomb_award")]
    [ProtoMember(123, IsRequired = false, Name=@"gold_bomb_award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold_bomb_award;
    [DefaultValue(default(uint))]
    [XmlAttribute("gold_rainbow_award")]
    [ProtoMember(124, IsRequired = false, Name=@"gold_rainbow_award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold_rainbow_award;
    }

    /// <summary>
    /// Holds one enum value. protobuf-net writes the enum's underlying number as a varint, while
    /// XmlSerializer writes the member name as text. Renaming an enum member therefore changes the
    /// XML form, and renumbering it changes the binary form.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBGameLevelProgress")]
  [XmlType(TypeName="PBGameLevelProgress")]
    public class PBGameLevelProgress
  {
        public PBGameLevelProgress() {}
        
    /// <summary>
    /// Level_None is the value both serializers treat as the default, so a field holding it is not
    /// written. The field itself starts at the enum's zero value.
    /// </summary>
    [DefaultValue(ELevelState.Level_None)]
    [XmlAttribute("level_state")]
    [ProtoMember(1, IsRequired = false, Name=@"level_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ELevelState level_state;
    }

    /// <summary>
    /// Wraps a single repeated list of heroes so the list can be stored as a message of its own.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBLevelHero")]
  [XmlType(TypeName="PBLevelHero")]
    public class PBLevelHero
  {
        public PBLevelHero() {}
        
    /// <summary>
    /// The list is created up front, so it is not null after construction. protobuf-net adds
    /// decoded entries to this existing list, and input with no heroes leaves it empty. In XML each
    /// hero is its own heroes element with no wrapping list element.
    /// </summary>
    [XmlElement("heroes", Order = 1)]
    [ProtoMember(1, Name=@"heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::IxneLix.Common.Config.PBHero> heroes = new List<global::IxneLix.Common.Config.PBHero>();
  }

    [global::System.Serializable, ProtoContract(Name=@"PBHero")]
  [XmlType(TypeName="PBHero")]
    public class PBHero
  {
        public PBHero() {}
        
    /// <summary>
    /// hero_id is signed but stored as a plain varint. A negative id such as -1 therefore takes ten
    /// bytes on the wire, while an id under 128 takes one.
    /// </summary>
    [DefaultValue(default(int))]
    [XmlAttribute("hero_id")]
    [ProtoMember(1, IsRequired = false, Name=@"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int hero_id;
    /// <summary>
    /// Starts as an empty string, matching DefaultValue. An empty icon is therefore not written and
    /// reads back as empty rather than null.
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute("hero_icon")]
    [ProtoMember(2, IsRequired = false, Name=@"hero_icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string hero_icon = "";
    /// <summary>
    /// skill has no initializer and a DefaultValue of null, so it stays null when the input carries
    /// none, and callers must allow for that. It is written as a nested message in protobuf and as
    /// a child element in XML, after all attributes.
    /// </summary>
    [DefaultValue(null)]
    [XmlElement("skill", Order = 3)]
    [ProtoMember(3, IsRequired = false, Name=@"skill", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::IxneLix.Common.Config.PBHeroSkill skill;
    /// <summary>
    /// Both flags default to false and are written only when true. In XML they appear as true or
    /// false attribute text.
    /// </summary>
    [DefaultValue(default(bool))]
    [XmlAttribute("best")]
    [ProtoMember(4, IsRequired = false, Name=@"best", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool best;
    [DefaultValue(default(bool))]
    [XmlAttribute("available")]
    [ProtoMember(5, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool available;
    }

    /// <summary>
    /// Three optional item references. Any of them may be null after reading, since none has an
    /// initializer.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBHeroSkill")]
  [XmlType(TypeName="PBHeroSkill")]
    public class PBHeroSkill
  {
        public PBHeroSkill() {}
        
    /// <summary>
    /// The XML Order values fix the child order as init_item, create_item, destroy_item. Once one
    /// element member of a type carries an Order, XmlSerializer requires it on every element member
    /// of that type.
    /// </summary>
    [DefaultValue(null)]
    [XmlElement("init_item", Order = 1)]
    [ProtoMember(1, IsRequired = false, Name=@"init_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::IxneLix.Common.Config.PBItemChip init_item;
    [DefaultValue(null)]
    [XmlElement("create_item", Order = 2)]
    [ProtoMember(2, IsRequired = false, Name=@"create_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::IxneLix.Common.Config.PBItemChip create_item;
    [DefaultValue(null)]
    [XmlElement("destroy_item", Order = 3)]
    [ProtoMember(3, IsRequired = false, Name=@"destroy_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::IxneLix.Common.Config.PBItemChip destroy_item;
  }

    [global::System.Serializable, ProtoContract(Name=@"PBItemChip")]
  [XmlType(TypeName="PBItemChip")]
    public class PBItemChip
  {
        public PBItemChip() {}
        
    /// <summary>
    /// chip_id is unsigned, so it cannot hold a negative value. It shares varint encoding with the
    /// other integer fields.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_id")]
    [ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_id;
    /// <summary>
    /// number is signed, unlike chip_id. A negative count is representable, and each negative value
    /// costs ten bytes in protobuf.
    /// </summary>
    [DefaultValue(default(int))]
    [XmlAttribute("number")]
    [ProtoMember(2, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int number;
  }

    /// <summary>
    /// Holds three lists of chip ids, a hero cap and a hero list. No field here is a nested single
    /// record, so every member except level_max_heroes may repeat.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBHeroPowerConfig")]
  [XmlType(TypeName="PBHeroPowerConfig")]
    public class PBHeroPowerConfig
  {
        public PBHeroPowerConfig() {}
        
    /// <summary>
    /// Each id in the list becomes its own init_chip_id element in XML, such as one element per id.
    /// In protobuf the list is not packed, so three ids are written as three tag-value pairs.
    /// </summary>
    [XmlElement("init_chip_id", Order = 1)]
    [ProtoMember(1, Name=@"init_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> init_chip_id = new List<uint>();

    [XmlElement("final_chip_id", Order = 2)]
    [ProtoMember(2, Name=@"final_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> final_chip_id = new List<uint>();

    [XmlElement("destroy_chip_id", Order = 3)]
    [ProtoMember(3, Name=@"destroy_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> destroy_chip_id = new List<uint>();
		
    /// <summary>
    /// level_max_heroes uses tag 9 and sits before heroes (tag 7) in source. protobuf ignores
    /// source order, and XmlSerializer writes this attribute before all child elements regardless
    /// of the Order values.
    /// </summary>
    [DefaultValue(default(int))]
    [XmlAttribute("level_max_heroes")]
    [ProtoMember(9, IsRequired = false, Name=@"level_max_heroes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level_max_heroes;
    /// <summary>
    /// XML Order values only need to rise, not be consecutive. heroes is therefore written after
    /// the three id lists because 7 is greater than 3.
    /// </summary>
    [XmlElement("heroes", Order = 7)]
    [ProtoMember(7, Name=@"heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::IxneLix.Common.Config.PBHero> heroes = new List<global::IxneLix.Common.Config.PBHero>();

  }

    /// <summary>
    /// Groups the texts for one language_type value. Each entry in texts is a separate PBLocalText
    /// element or message.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBLocalTextList")]
  [XmlType(TypeName="PBLocalTextList")]
    public class PBLocalTextList
  {
        public PBLocalTextList() {}
        
    [DefaultValue("")]
    [XmlAttribute("language_type")]
    [ProtoMember(1, IsRequired = false, Name=@"language_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string language_type = "";
    [XmlElement("texts", Order = 2)]
    [ProtoMember(2, Name=@"texts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::IxneLix.Common.Config.PBLocalText> texts = new List<global::IxneLix.Common.Config.PBLocalText>();
  }

    [global::System.Serializable, ProtoContract(Name=@"PBLocalText")]
  [XmlType(TypeName="PBLocalText")]
    public class PBLocalText
  {
        public PBLocalText() {}
        
    /// <summary>
    /// All three strings start empty and are omitted while empty. A text entry missing text_id
    /// therefore reads back with an empty id, not null.
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute("text_id")]
    [ProtoMember(1, IsRequired = false, Name=@"text_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text_id = "";
    [DefaultValue("")]
    [XmlAttribute("text")]
    [ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text = "";
    [DefaultValue("")]
    [XmlAttribute("path")]
    [ProtoMember(3, IsRequired = false, Name=@"path", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string path = "";
    }

    /// <summary>
    /// A tree node: each detail holds further details in sub_lists alongside its own level
    /// summaries.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBLevelListDetail")]
  [XmlType(TypeName="PBLevelListDetail")]
    public class PBLevelListDetail
  {
        public PBLevelListDetail() {}
        
    [DefaultValue("")]
    [XmlAttribute("list_id")]
    [ProtoMember(1, IsRequired = false, Name=@"list_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string list_id = "";
    [DefaultValue("")]
    [XmlAttribute("alias_name")]
    [ProtoMember(2, IsRequired = false, Name=@"alias_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string alias_name = "";
    [DefaultValue(default(uint))]
    [XmlAttribute("create_time")]
    [ProtoMember(3, IsRequired = false, Name=@"create_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint create_time;
    /// <summary>
    /// Each entry is another PBLevelListDetail, so lists can nest to any depth. Serializing walks
    /// the tree depth-first, writing each sub-list as a nested message or child element before
    /// moving to the next.
    /// </summary>
    [XmlElement("sub_lists", Order = 4)]
    [ProtoMember(4, Name=@"sub_lists", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::IxneLix.Common.Config.PBLevelListDetail> sub_lists = new List<global::IxneLix.Common.Config.PBLevelListDetail>();

    /// <summary>
    /// With Order 5, levels is written after sub_lists in XML. In protobuf the two lists are told
    /// apart only by tags 4 and 5.
    /// </summary>
    [XmlElement("levels", Order = 5)]
    [ProtoMember(5, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::IxneLix.Common.Config.PBLevelSummary> levels = new List<global::IxneLix.Common.Config.PBLevelSummary>();
  }

    [global::System.Serializable, ProtoContract(Name=@"PBLevelSummary")]
  [XmlType(TypeName="PBLevelSummary")]
    public class PBLevelSummary
  {
        public PBLevelSummary() {}
        
    [DefaultValue("")]
    [XmlAttribute("level_id")]
    [ProtoMember(1, IsRequired = false, Name=@"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string level_id = "";
    [DefaultValue(default(uint))]
    [XmlAttribute("level_num")]
    [ProtoMember(2, IsRequired = false, Name=@"level_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint level_num;
    [DefaultValue("")]
    [XmlAttribute("alias_name")]
    [ProtoMember(3, IsRequired = false, Name=@"alias_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string alias_name = "";
    [DefaultValue("")]
    [XmlAttribute("description")]
    [ProtoMember(4, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string description = "";
    /// <summary>
    /// XmlSerializer writes a byte array held in an attribute as base64 text, while protobuf-net
    /// writes it as a length-prefixed bytes field. A null array is left out entirely.
    /// </summary>
    [DefaultValue(null)]
    [XmlAttribute("thumbnail")]
    [ProtoMember(5, IsRequired = false, Name=@"thumbnail", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] thumbnail;
    /// <summary>
    /// Tag 6 is not used in this type, so qrc_icon takes 7. Reusing 6 for a new field would not
    /// clash with anything declared here.
    /// </summary>
    [DefaultValue(null)]
    [XmlAttribute("qrc_icon")]
    [ProtoMember(7, IsRequired = false, Name=@"qrc_icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] qrc_icon;
    [DefaultValue(default(uint))]
    [XmlAttribute("create_time")]
    [ProtoMember(8, IsRequired = false, Name=@"create_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint create_time;
    [DefaultValue(default(uint))]
    [XmlAttribute("modify_time")]
    [ProtoMember(9, IsRequired = false, Name=@"modify_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint modify_time;
    [DefaultValue(default(bool))]
    [XmlAttribute("sync_tag")]
    [ProtoMember(10, IsRequired = false, Name=@"sync_tag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool sync_tag;
    /// <summary>
    /// The XML attribute name and the proto Name must match stored data exactly, including their
    /// letter case. The bytes are carried as-is, with no structure imposed by this class.
    /// </summary>
    [DefaultValue(null)]
    [XmlAttribute("levelSetting")]
    [ProtoMember(11, IsRequired = false, Name=@"levelSetting", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] levelSetting;
    }
  
    /// <summary>
    /// One recorded action stamped with the frame_count at which it happened. record_type, the
    /// coordinates and chip_id are separate optional fields.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"PBMatch3Record")]
  [XmlType(TypeName="PBMatch3Record")]
    public class PBMatch3Record
  {
        public PBMatch3Record() {}
        
    [DefaultValue(default(uint))]
    [XmlAttribute("frame_count")]
    [ProtoMember(1, IsRequired = false, Name=@"frame_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint frame_count;
    /// <summary>
    /// MR_Swap is the value treated as default, so a record of that type omits the field on write.
    /// Reading such a record yields the enum's zero value.
    /// </summary>
    [DefaultValue(EMatch3RecordType.MR_Swap)]
    [XmlAttribute("record_type")]
    [ProtoMember(2, IsRequired = false, Name=@"record_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public EMatch3RecordType record_type;
    /// <summary>
    /// x0, y0, x1 and y1 are unsigned, so they cannot hold negative positions. They form two
    /// coordinate pairs, and pairs holding 0 are not written.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("x0")]
    [ProtoMember(3, IsRequired = false, Name=@"x0", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint x0;
    [DefaultValue(default(uint))]
    [XmlAttribute("y0")]
    [ProtoMember(4, IsRequired = false, Name=@"y0", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint y0;
    [DefaultValue(default(uint))]
    [XmlAttribute("x1")]
    [ProtoMember(5, IsRequired = false, Name=@"x1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint x1;
    [DefaultValue(default(uint))]
    [XmlAttribute("y1")]
    [ProtoMember(6, IsRequired = false, Name=@"y1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint y1;
    /// <summary>
    /// chip_id uses the same name and encoding as in PBItemChip, but it is a separate field with
    /// its own tag in this record.
    /// </summary>
    [DefaultValue(default(uint))]
    [XmlAttribute("chip_id")]
    [ProtoMember(7, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint chip_id;
  }
}
