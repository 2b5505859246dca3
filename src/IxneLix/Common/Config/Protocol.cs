/*
 * Defines the data contracts that protobuf-net and XmlSerializer map to and from their encoded
 * forms: an account-binding request and its reply, a denial notice, a user account record, chip
 * configuration lists, grid positions and editor settings. Each class is a plain container, and
 * the tag numbers and XML names in its attributes fix the encoded form, so they must stay stable
 * for peers and saved data to keep reading it. CSBindAccount and SCBindAccount both carry an
 * E_BIND_ACCOUNT_TYPE field with the same default, and the reply embeds a PBPlayerProfile.
 * PBChipDefinition and PBEditorConfig act as roots that hold lists of the smaller records, which
 * relate to one another only through chip_id values. PBCellPos is the only class with behaviour:
 * component-wise addition and subtraction that return new instances.
 */
namespace IxneLix.Common.Config
{

  /// <summary>
  /// Its first three members are required, so protobuf-net writes them in every message even when
  /// they hold their default values. Only type is optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSBindAccount")]
  [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "CSBindAccount")]
  public class CSBindAccount
  {

    /// <summary>
    /// The backing field is public but has no ProtoMember, so protobuf-net reaches the value only
    /// through the oldAccount property below.
    /// </summary>
    public int _oldAccount;
    /// <summary>
    /// ZigZag maps signed values to small varints: 0 becomes 0, -1 becomes 1, 1 becomes 2 and -2
    /// becomes 3. A negative value therefore costs one or two bytes instead of the ten that
    /// TwosComplement needs for any negative int.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"oldAccount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("oldAccount")]
    public int oldAccount
    {
      get { return _oldAccount; }
      set { _oldAccount = value; }
    }
    public string _accountName;
    /// <summary>
    /// Tag 2 is a length-prefixed string. Because it is required, it is written on every
    /// serialization.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"accountName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("accountName")]
    public string accountName
    {
      get { return _accountName; }
      set { _accountName = value; }
    }
    public string _verfifySign;
    /// <summary>
    /// Required like tags 1 and 2. The wire name and the XML attribute use this exact spelling, so
    /// renaming the member must keep both strings or peers stop matching the field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"verfifySign", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("verfifySign")]
    public string verfifySign
    {
      get { return _verfifySign; }
      set { _verfifySign = value; }
    }
    /// <summary>
    /// Optional: protobuf-net and XmlSerializer both skip writing type when it equals ASK_BIND. A
    /// reader that finds the field absent leaves it at whatever value the new instance started
    /// with.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(global::IxneLix.Common.Config.E_BIND_ACCOUNT_TYPE.ASK_BIND)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("type")]
    public E_BIND_ACCOUNT_TYPE type;
  }

  /// <summary>
  /// Only successed is required. The profile, server time and type are left out whenever they equal
  /// their declared defaults, so a reply with just the bool set encodes as a single field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCBindAccount")]
  [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "SCBindAccount")]
  public class SCBindAccount
  {

    public bool _successed;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"successed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("successed")]
    public bool successed
    {
      get { return _successed; }
      set { _successed = value; }
    }
    /// <summary>
    /// Null is the default, so a reply without a profile writes no tag 2, and readers must check
    /// plyaerData for null before use. In XML it becomes a child element ordered second, while the
    /// scalar members become attributes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"plyaerData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName = @"plyaerData", Order = 2)]
    public PBPlayerProfile plyaerData;
    /// <summary>
    /// A ulong with TwosComplement is an ordinary unsigned varint. A value of 0 is not written, so
    /// a receiver cannot tell 0 from an absent time.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("serverTime")]
    public ulong serverTime;
    /// <summary>
    /// Shares the request's default, so an ASK_BIND reply encodes its type the same way the request
    /// does: by leaving tag 4 out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(global::IxneLix.Common.Config.E_BIND_ACCOUNT_TYPE.ASK_BIND)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("type")]
    public E_BIND_ACCOUNT_TYPE type;
  }

  /// <summary>
  /// Carries a single required enum, so every encoded denial includes tag 1 even when the enum
  /// holds its zero value.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCUserDenial")]
  [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "SCUserDenial")]
  public class SCUserDenial
  {

    public E_USER_DENIAL_TYPE _type;
    /// <summary>
    /// TwosComplement writes the enum as a plain varint. A negative enum value would take ten
    /// bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlAttributeAttribute("type")]
    public E_USER_DENIAL_TYPE type
    {
      get { return _type; }
      set { _type = value; }
    }
  }

    /// <summary>
    /// A root container of five independent lists. Entries relate to each other only through
    /// chip_id values, and nothing here checks them for duplicates or consistency across lists.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBChipDefinition")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBChipDefinition")]
    public class PBChipDefinition
    {
        /// <summary>
        /// Lists start empty rather than null, so callers can add to them without a check.
        /// protobuf-net appends decoded items to the existing list, and an empty list produces no
        /// output. In XML each item becomes a sibling element named chips, with no wrapping
        /// element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"chips", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("chips",Order = 1)]
        public global::System.Collections.Generic.List<PBChip> chips = new global::System.Collections.Generic.List<PBChip>();

        [global::ProtoBuf.ProtoMember(2, Name = @"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("properties",Order = 2)]
        public global::System.Collections.Generic.List<PBChipProperties> properties = new global::System.Collections.Generic.List<PBChipProperties>();

        /// <summary>
        /// Both encodings keep list order, so an entry's position survives a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"show_layers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("show_layers",Order = 3)]
        public global::System.Collections.Generic.List<PBChipShowLayer> show_layers = new global::System.Collections.Generic.List<PBChipShowLayer>();

        /// <summary>
        /// As with the other lists, decoding into an instance that already holds entries adds to
        /// them rather than replacing them. Deserialize into a fresh PBChipDefinition to avoid
        /// doubled entries.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"destroy_prioritys", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("destroy_prioritys",Order = 4)]
        public global::System.Collections.Generic.List<PBChipDestroyPriority> destroy_prioritys = new global::System.Collections.Generic.List<PBChipDestroyPriority>();

        [global::ProtoBuf.ProtoMember(5, Name = @"collects", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("collects",Order = 5)]
        public global::System.Collections.Generic.List<PBChipCollect> collects = new global::System.Collections.Generic.List<PBChipCollect>();
    }

    /// <summary>
    /// Both coordinates default to 0 and are then left out. A position of (0, 0) encodes as an
    /// empty message, and an absent x or y reads back as 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBCellPos")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBCellPos")]
    public class PBCellPos
    {

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("x")]
        public int x;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("y")]
        public int y;

        /// <summary>
        /// Builds a new instance and leaves both operands untouched: (3, 5) - (1, 2) gives (2, 3).
        /// A null operand throws NullReferenceException at the field access, and in the default
        /// unchecked context int overflow wraps instead of throwing.
        /// </summary>
        public static PBCellPos operator -(PBCellPos p1, PBCellPos p2)
        {
            return new PBCellPos() {x = p1.x - p2.x, y = p1.y - p2.y};
        }

        /// <summary>
        /// Component-wise like subtraction: (2, 3) + (1, 2) gives (3, 5). So (a + b) - b yields a
        /// position equal in value to a, but a different object.
        /// </summary>
        public static PBCellPos operator +(PBCellPos p1, PBCellPos p2)
        {
            return new PBCellPos() {x = p1.x + p2.x, y = p1.y + p2.y};
        }
    }

    /// <summary>
    /// Every member is optional. Tag numbers, not names, identify fields on the wire, so a field
    /// must keep its number when renamed, and new fields need numbers not already used in this
    /// class.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBUserAccount")]
  [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBUserAccount")]
  public class PBUserAccount
  {

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("user_id")]
    public uint user_id;
    /// <summary>
    /// Strings start as the empty string and declare it as their default. Unset text is therefore
    /// not written, and an absent field reads back as an empty string rather than null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"sdk_user_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("sdk_user_id")]
    public string sdk_user_id = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"user_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("user_name")]
    public string user_name = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"sdk_user_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("sdk_user_name")]
    public string sdk_user_name = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"head_icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("head_icon")]
    public string head_icon = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("token")]
    public string token = "";
    /// <summary>
    /// A long with TwosComplement takes up to nine bytes for non-negative values and always ten for
    /// negative ones. Zero is the default and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("timestamp")]
    public long timestamp;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"device_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Xml.Serialization.XmlAttributeAttribute("device_token")]
    public string device_token = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"lastLoginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("lastLoginTime")]
    public long lastLoginTime;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"energyRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("energyRefreshTime")]
    public long energyRefreshTime;
    /// <summary>
    /// loginTotalDays and loginMaxSerialDays are plain ints. Nothing here keeps them consistent
    /// with each other or with firstLoginTime and lastLoginTime.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"loginTotalDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("loginTotalDays")]
    public int loginTotalDays;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"loginMaxSerialDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("loginMaxSerialDays")]
    public int loginMaxSerialDays;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"firstLoginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    [global::System.Xml.Serialization.XmlAttributeAttribute("firstLoginTime")]
    public long firstLoginTime;
  }
   /// <summary>
   /// Holds only a chip_id. A chip_id of 0 equals the default and is not written, so such an entry
   /// encodes as an empty nested message, yet it still counts as one element of show_layers.
   /// </summary>
   [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBChipShowLayer")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBChipShowLayer")]
    public class PBChipShowLayer
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
        public uint chip_id;
    }

    /// <summary>
    /// Same shape as PBChipShowLayer: one optional chip_id whose 0 value is left out when encoding.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBChipDestroyPriority")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBChipDestroyPriority")]
    public class PBChipDestroyPriority
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
        public uint chip_id;
    }

    /// <summary>
    /// Pairs a chip_id with the asset and animation settings for its collection effect. Every
    /// member is optional and is omitted whenever it equals its declared default.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBChipCollect")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBChipCollect")]
    public class PBChipCollect
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
        public uint chip_id;
        /// <summary>
        /// An empty prefab name is not written and decodes as an empty string, never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"anim_prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttributeAttribute("anim_prefab")]
        public string anim_prefab = "";

        /// <summary>
        /// uint members use plain varints. An anim_frame of 0 is left out, so 0 and absent look the
        /// same to a reader.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"anim_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("anim_frame")]
        public uint anim_frame;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"spine_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("spine_type")]
        public uint spine_type;
        /// <summary>
        /// Not written when it equals Collect_Fly. When the field is absent, a reader leaves it at
        /// the value the new instance started with.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"collect_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::IxneLix.Common.Config.ECollectDisplayType.Collect_Fly)]
        [global::System.Xml.Serialization.XmlAttributeAttribute("collect_type")]
        public ECollectDisplayType collect_type;
    }

    /// <summary>
    /// The root for editor settings. Its two lists behave like those in PBChipDefinition: empty by
    /// default, appended to on decode, and written in XML as unwrapped repeated elements.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBEditorConfig")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBEditorConfig")]
    public class PBEditorConfig {
        [global::ProtoBuf.ProtoMember(1, Name = @"chips", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("chips",Order = 1)]
        public global::System.Collections.Generic.List<PBEditorChip> chips = new global::System.Collections.Generic.List<PBEditorChip>();
    
        [global::ProtoBuf.ProtoMember(2, Name = @"backgrounds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("backgrounds",Order = 2)]
        public global::System.Collections.Generic.List<PBLevelBackground> backgrounds = new global::System.Collections.Generic.List<PBLevelBackground>();
    }

    /// <summary>
    /// Its five bool flags default to false and are omitted when false, so only true flags appear
    /// in the output. For example, a chip with just birthable set writes tag 6 and none of tags 7
    /// to 10.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBEditorChip")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBEditorChip")]
    public class PBEditorChip {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
        public uint chip_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttributeAttribute("icon")]
        public string icon = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"sub_ui", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttributeAttribute("sub_ui")]
        public string sub_ui = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"tip_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttributeAttribute("tip_info")]
        public string tip_info = "";
        /// <summary>
        /// A signed int with TwosComplement: 0 is omitted, small positive layers take one byte, and
        /// any negative layer takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"show_layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("show_layer")]
        public int show_layer;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"birthable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("birthable")]
        public bool birthable;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"targetable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("targetable")]
        public bool targetable;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"copyable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("copyable")]
        public bool copyable;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("target")]
        public bool target;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"visable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttributeAttribute("visable")]
        public bool visable;
    }

    /// <summary>
    /// Holds only a name. An empty name is not written, so such an entry decodes with an empty
    /// string rather than null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBLevelBackground")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "PBLevelBackground")]
    public class PBLevelBackground {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string name = "";
    }
}
