#pragma warning disable 1591, 0612

using System;

namespace IxneLix.Common.Config
{
    //经典三消回放数据
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBMatch3Replay")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBMatch3Replay")]
    public class PBMatch3Replay
    {
        /// <summary>
        /// Both serializers create instances through this public parameterless constructor, so the
        /// field initializers run first and decide what a field holds when the incoming data leaves
        /// it out. For example, a replay read from bytes that lack tag 1 keeps level_folder as an
        /// empty string, never null.
        /// </summary>
        public PBMatch3Replay() {}
        
        /// <summary>
        /// Tag 4 is declared first, but the protobuf tag number, not declaration order, identifies
        /// the field on the wire, so renumbering or reusing a tag breaks reading of stored data.
        /// With DefaultValue 0, a seed of 0 is skipped on write and comes back as 0 from the
        /// uninitialised field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("seed")]
        public uint seed;
        
        //关卡文件夹，对应replay_level_base_path
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_folder", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_folder")]
        public string level_folder = "";
        
        //关卡ID，例如 normal_001
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_id")]
        public string level_id = "";
        
        //关卡文件名，例如 normal_001.txt
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_name")]
        public string level_name = "";
        
        /// <summary>
        /// Repeated field: each PBMatch3Record is written as its own tag-5 entry and, in XML, as a
        /// sibling records element with no wrapper. The list starts empty rather than null and
        /// protobuf-net appends decoded items to it, so an empty list round-trips as an empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"records", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("records", Order = 5)]
        public global::System.Collections.Generic.List<PBMatch3Record> records = new global::System.Collections.Generic.List<PBMatch3Record>();
        
    }
    
    //小关设置
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLevelSetting")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLevelSetting")]
    public class PBLevelSetting
    {
        /// <summary>
        /// Root description of one level. Nested message fields here default to null, so code
        /// reading a setting whose data has no goal, seed_info, chess_board or hero section
        /// receives null rather than an empty object and has to check first.
        /// </summary>
        public PBLevelSetting() {}
        
        //关卡ID
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_id")]
        public string level_id = "";
        
        //关卡编号，与调用者保持一致
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("level_num")]
        public uint level_num;
        
        //关卡文件名，例如 normal_001.txt
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_name")]
        public string level_name = "";
        
        //通关条件信息
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level_goal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("level_goal", Order = 4)]
        public PBLevelGoal level_goal;
        
        /// <summary>
        /// Each PBCameraInfo is a rectangle given by two corner cells. The list keeps the order the
        /// entries were written in, since repeated protobuf fields and repeated XML elements are
        /// both read back in sequence.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"cameras", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("cameras", Order = 5)]
        public global::System.Collections.Generic.List<PBCameraInfo> cameras = new global::System.Collections.Generic.List<PBCameraInfo>();
        
        //关卡的种子信息，现在加的在最后的。
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"seed_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("seed_info", Order = 6)]
        public PBSeedInfo seed_info;
        
        //掉落概率表
        [global::ProtoBuf.ProtoMember(7, Name=@"drop_table", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("drop_table", Order = 7)]
        public global::System.Collections.Generic.List<PBBirthPattern> drop_table = new global::System.Collections.Generic.List<PBBirthPattern>();
        
        //棋盘
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"chess_board", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("chess_board", Order = 8)]
        public PBChessBoard chess_board;
        
        //棋子的生成概率的坑点坐标
        [global::ProtoBuf.ProtoMember(9, Name=@"pattern_group", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("pattern_group", Order = 9)]
        public global::System.Collections.Generic.List<PBBirthPatternGroup> pattern_group = new global::System.Collections.Generic.List<PBBirthPatternGroup>();

        /// <summary>
        /// Plain strings stored as repeated tag 10; in XML each becomes a separate background
        /// element whose text is the string. An empty list writes nothing in either format.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("background", Order = 10)]
        public global::System.Collections.Generic.List<string> background = new global::System.Collections.Generic.List<string>();
        
        //开局英雄
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"hero", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("hero", Order = 11)]
        public PBLevelHero hero;
        
    }
    
    /// <summary>
    /// Groups birth patterns under one chip type, so each group pairs a single EChipType with its
    /// own list of PBBirthPattern entries.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBBirthPatternGroup")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBBirthPatternGroup")]
    public class PBBirthPatternGroup
    {
        /// <summary>
        /// Leaves birth_type at the enum's zero value and birth_pattern as an empty list until data
        /// is applied.
        /// </summary>
        public PBBirthPatternGroup() {}
        
        /// <summary>
        /// The enum is stored as a varint of its underlying value. Because DefaultValue is CT_None,
        /// a group whose type equals CT_None is omitted from the output, and on read an absent tag
        /// leaves the field as the constructor left it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"birth_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EChipType.CT_None)]
        [global::System.Xml.Serialization.XmlAttribute("birth_type")]
        public EChipType birth_type;
        
        /// <summary>
        /// XmlSerializer requires an Order on every element-mapped member once any member of the
        /// class has one. A new element field added to this class therefore also needs an Order, or
        /// constructing the serializer throws.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"birth_pattern", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("birth_pattern", Order = 2)]
        public global::System.Collections.Generic.List<PBBirthPattern> birth_pattern = new global::System.Collections.Generic.List<PBBirthPattern>();
        
    }
    
    //关卡的胜利条件
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLevelGoal")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLevelGoal")]
    public class PBLevelGoal
    {
        /// <summary>
        /// A goal with both limits at zero and both lists empty has an empty protobuf body, because
        /// every scalar equals its DefaultValue and empty lists write nothing. It is still present
        /// as a non-null level_goal when its parent writes it.
        /// </summary>
        public PBLevelGoal() {}
        
        //限时，单位秒；为0则不限时
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"limit_seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("limit_seconds")]
        public uint limit_seconds;
        
        //限制步数，为0则不限步数
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"limit_steps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("limit_steps")]
        public uint limit_steps;
        
        //需要收集的东西
        [global::ProtoBuf.ProtoMember(3, Name=@"collections", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("collections", Order = 3)]
        public global::System.Collections.Generic.List<PBCollection> collections = new global::System.Collections.Generic.List<PBCollection>();
        
        //星星判定（存目标的得分，从低到高）
        [global::ProtoBuf.ProtoMember(4, Name=@"star_scores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElement("star_scores", Order = 4)]
        public global::System.Collections.Generic.List<uint> star_scores = new global::System.Collections.Generic.List<uint>();
        
    }
    
    /// <summary>
    /// One collection target: how many of a chip id to gather, plus a weight. All three fields are
    /// unsigned, so negative amounts cannot be expressed.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBCollection")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBCollection")]
    public class PBCollection
    {
        /// <summary>
        /// Starts with every field zero. An entry left at 0/0/0 has an empty protobuf body, because
        /// each value matches its DefaultValue.
        /// </summary>
        public PBCollection() {}
        
        //消除图标ID
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public uint chip_id;
        
        //数量
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("number")]
        public uint number;
        
        //收集权重
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("weight")]
        public uint weight;
        
    }
    
    //关卡相机信息
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBCameraInfo")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBCameraInfo")]
    public class PBCameraInfo
    {
        /// <summary>
        /// Both corners start null and are only set when present in the data, so a camera whose
        /// pos_min or pos_max was never written has a null corner.
        /// </summary>
        public PBCameraInfo() {}
        
        //最左下的格子
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pos_min", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("pos_min", Order = 1)]
        public PBCellPos pos_min;
        
        //最右上的格子
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pos_max", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("pos_max", Order = 2)]
        public PBCellPos pos_max;
        
    }
    
    //关卡的种子信息
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBSeedInfo")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBSeedInfo")]
    public class PBSeedInfo
    {
        /// <summary>
        /// fixed_seed defaults to 0 and is then not written. alternative_seed starts as an empty
        /// list, so reading it never needs a null check.
        /// </summary>
        public PBSeedInfo() {}
        
        //固定随机种子
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fixed_seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("fixed_seed")]
        public uint fixed_seed;
        
        //可供选择的随机种子
        [global::ProtoBuf.ProtoMember(2, Name=@"alternative_seed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("alternative_seed", Order = 2)]
        public global::System.Collections.Generic.List<PBSeed> alternative_seed = new global::System.Collections.Generic.List<PBSeed>();
        
    }
    
    /// <summary>
    /// Pairs a seed value with a name; instances are held in PBSeedInfo.alternative_seed in stored
    /// order.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBSeed")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBSeed")]
    public class PBSeed
    {
        public PBSeed() {}
        
        /// <summary>
        /// Unsigned 32-bit seed stored as a varint: values up to 127 take one byte after the tag,
        /// larger values take more bytes, and 0 is left out entirely.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("seed")]
        public uint seed;
        
        /// <summary>
        /// An empty name equals DefaultValue("") and is not written; the initializer restores the
        /// empty string on read, so an unnamed seed reads back as "" and not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"seed_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("seed_name")]
        public string seed_name = "";
        
    }
    
    //棋盘
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBChessBoard")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBChessBoard")]
    public class PBChessBoard
    {
        /// <summary>
        /// Board dimensions are signed ints, and nothing in this class ties width times height to
        /// the number of cells. For a 9 by 9 board, cells holds whatever entries were stored, each
        /// carrying its own pos.
        /// </summary>
        public PBChessBoard() {}
        
        //棋盘宽度
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("width")]
        public int width;
        
        //棋盘高度
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("height")]
        public int height;
        
        //格子坐标偏移量（暂时无用）
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"offset_x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("offset_x")]
        public int offset_x;
        
        //格子坐标偏移量（暂时无用）
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"offset_y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("offset_y")]
        public int offset_y;
        
        /// <summary>
        /// Tag 6 sits before cells (tag 5) in source, which changes nothing on the wire. The
        /// initializer and DefaultValue are both Side_Bottom, which keeps round trips stable:
        /// Side_Bottom is skipped on write and restored by the initializer on read, while any other
        /// side is written explicitly. If the two differed, a stored board would read back with a
        /// different gravity.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"default_gravity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ESide.Side_Bottom)]
        [global::System.Xml.Serialization.XmlAttribute("default_gravity")]
        public ESide default_gravity = ESide.Side_Bottom;
        
        //格子数据
        [global::ProtoBuf.ProtoMember(5, Name=@"cells", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("cells", Order = 5)]
        public global::System.Collections.Generic.List<PBCell> cells = new global::System.Collections.Generic.List<PBCell>();
        
        /// <summary>
        /// Same pairing as default_gravity, applied to a bool. true is omitted on write and
        /// restored by the initializer. Only false reaches the output: a board saved with
        /// falling_init false writes tag 7 with value 0 and reads back false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"falling_init", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        [global::System.Xml.Serialization.XmlAttribute("falling_init")]
        public bool falling_init = true;
        
    }
    
    /// <summary>
    /// One board square. Its flags default to false or 0 and its position and pattern references to
    /// null, so a cell with nothing set costs almost nothing on the wire, but its references must
    /// be null-checked on read.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBCell")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBCell")]
    public class PBCell
    {
        /// <summary>
        /// gravity_side starts at Side_Bottom and both lists start empty; every other field takes
        /// its type's default.
        /// </summary>
        public PBCell() {}

        //是否有效格子，可配置格子的没有图层信息的默认不是有效格子
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"is_active", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("is_active")]
        public bool is_active;

        //位置
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("pos", Order = 2)]
        public PBCellPos pos;

        /// <summary>
        /// Stacked layers of the cell in stored order. Each PBCellLayer names a chip id and a
        /// grade.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"cell_layer", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("cell_layer", Order = 3)]
        public global::System.Collections.Generic.List<PBCellLayer> cell_layer = new global::System.Collections.Generic.List<PBCellLayer>();

        //对应的ChipData id
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"init_chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("init_chip_id")]
        public uint init_chip_id;

        //重力
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"gravity_side", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ESide.Side_Bottom)]
        [global::System.Xml.Serialization.XmlAttribute("gravity_side")]
        public ESide gravity_side = ESide.Side_Bottom;

        //传送带的目标位置
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"BeltTranslatePos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("BeltTranslatePos", Order = 20)]
        public PBCellPos BeltTranslatePos;

        //传送门的目标位置
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"teleporter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("teleporter", Order = 6)]
        public PBCellPos teleporter;

        // 是否是传送门的目的格子
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"teleport_des_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("teleport_des_point")]
        public bool teleport_des_point;

        //靠右边有没有墙
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"right_wall", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("right_wall")]
        public bool right_wall;

        //下面有没有墙
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"bottom_wall", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("bottom_wall")]
        public bool bottom_wall;

        //棋子生成坑的起始点
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"birth_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("birth_point", Order = 12)]
        public PBBirthPattern birth_point;

        /// <summary>
        /// Uses the same PBBirthPattern type as birth_point but is a separate, independently
        /// nullable field under tag 19, so either, both or neither may be set on one cell.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"init_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("init_point", Order = 19)]
        public PBBirthPattern init_point;

        //是否是收集点
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"collection_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("collection_point")]
        public bool collection_point;

        /// <summary>
        /// Unlike birth_point and init_point, drop_point holds any number of patterns and is never
        /// null after construction, only empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, Name=@"drop_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("drop_point", Order = 18)]
        public global::System.Collections.Generic.List<PBBirthPattern> drop_point = new global::System.Collections.Generic.List<PBBirthPattern>();
    }
    
    /// <summary>
    /// One layer of a cell. Field order in source does not follow the tags: havedoor (tag 9) is
    /// declared before group_info (tag 8), which is harmless because tags alone identify fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBCellLayer")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBCellLayer")]
    public class PBCellLayer
    {
        public PBCellLayer() {}
        
        /// <summary>
        /// A chip_id of 0 matches the DefaultValue and is omitted on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public uint chip_id;
        
        /// <summary>
        /// block_grade is signed and TwosComplement-encoded, so a negative grade is accepted but
        /// encodes as a ten-byte varint. A grade of 0 is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"block_grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("block_grade")]
        public int block_grade;

        /// <summary>
        /// Each PBLayerSide carries only a grade. List position is the only thing that tells the
        /// sides apart, so the stored order must be kept.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"sides", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("sides", Order = 3)]
        public global::System.Collections.Generic.List<PBLayerSide> sides = new global::System.Collections.Generic.List<PBLayerSide>();
        
        /// <summary>
        /// Stored unsigned, so it has the same range as PBBirthPattern.pattern_id. 0 is the default
        /// and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"birth_pattern_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("birth_pattern_id")]
        public uint birth_pattern_id;
        
        /// <summary>
        /// Defaults to false, so only true is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"havedoor", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("havedoor")]
        public bool havedoor;
        
        /// <summary>
        /// Null unless the data contains tag 8. When present, group and index start at -1 before
        /// any stored values are applied.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"group_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("group_info", Order = 8)]
        public PBGroupInfo group_info;
        
    }
    
    //财神四角油画的转阶
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLayerSide")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLayerSide")]
    public class PBLayerSide
    {
        public PBLayerSide() {}
        
        /// <summary>
        /// The initializer and DefaultValue both use -1, so -1 is never written and an absent grade
        /// reads back as -1 rather than 0. A grade of 0 is a real stored value, written as tag 1
        /// with value 0. This also keeps -1, which would cost ten bytes as a negative varint, off
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        [global::System.Xml.Serialization.XmlAttribute("grade")]
        public int grade = -1;
        
    }
    
    /// <summary>
    /// Holds three signed ints: two default to -1 and one to 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBGroupInfo")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBGroupInfo")]
    public class PBGroupInfo
    {
        public PBGroupInfo() {}
        
        /// <summary>
        /// Same -1 pairing as PBLayerSide.grade: -1 is skipped on write and restored by the
        /// initializer on read.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        [global::System.Xml.Serialization.XmlAttribute("group")]
        public int group = -1;
        
        /// <summary>
        /// Likewise for index: an index of 0 is written explicitly, while -1 is not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        [global::System.Xml.Serialization.XmlAttribute("index")]
        public int index = -1;
        
        /// <summary>
        /// count defaults to 0 and has no initializer, unlike group and index. A record read from
        /// an empty body therefore has group -1, index -1 and count 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("count")]
        public int count;
        
    }
    
    //生成坑的起始点
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBBirthPattern")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBBirthPattern")]
    public class PBBirthPattern
    {
        /// <summary>
        /// Starts with pattern_id 0, pattern_type at the enum's zero value, an empty chips list and
        /// link -1.
        /// </summary>
        public PBBirthPattern() {}
        
        /// <summary>
        /// A pattern_id of 0 equals the default and is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pattern_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("pattern_id")]
        public uint pattern_id;
        
        /// <summary>
        /// Same CT_None default handling as PBBirthPatternGroup.birth_type: a value equal to
        /// CT_None is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pattern_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EChipType.CT_None)]
        [global::System.Xml.Serialization.XmlAttribute("pattern_type")]
        public EChipType pattern_type;
        
        /// <summary>
        /// Each PBChipInfo pairs a chip id with a grade and a weight, and the list keeps stored
        /// order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"chips", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("chips", Order = 4)]
        public global::System.Collections.Generic.List<PBChipInfo> chips = new global::System.Collections.Generic.List<PBChipInfo>();
        
        /// <summary>
        /// The initializer and DefaultValue share -1, so a pattern without a link reads back as -1
        /// and writes no tag 6. Any other value, including 0, is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"link", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        [global::System.Xml.Serialization.XmlAttribute("link")]
        public int link = -1;
        
    }
    
    /// <summary>
    /// Three unsigned values, each defaulting to 0 and omitted when 0. An entry with weight 0 is
    /// still stored when its chip_id or grade is non-zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBChipInfo")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBChipInfo")]
    public class PBChipInfo
    {
        public PBChipInfo() {}
        
        /// <summary>
        /// A chip_id of 0 is skipped on write and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public uint chip_id;
        
        /// <summary>
        /// Unsigned, unlike PBCellLayer.block_grade and PBLayerSide.grade, so no negative grade can
        /// be carried here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("grade")]
        public uint grade;
        
        /// <summary>
        /// Unsigned, so a weight is never negative; this class neither sums nor checks the weights
        /// in a chips list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("weight")]
        public uint weight;
        
    }
    
    // 三消小关配置表
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLevelSetup")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLevelSetup")]
    public class PBLevelSetup
    {
        /// <summary>
        /// One entry in PBLevelSetupList.main_levels. The strings start empty, so an entry with
        /// only idx set reads back with "" names rather than null.
        /// </summary>
        public PBLevelSetup() {}
        
        /// <summary>
        /// idx is signed; 0 is the default and is omitted, so an entry with idx 0 writes only its
        /// strings.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("idx")]
        public int idx;
        
        //关卡文件名，例如 normal_001.txt
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level_file", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("level_file")]
        public string level_file = "";
        
        //关卡别名
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"alias_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("alias_name")]
        public string alias_name = "";
        
    }
    
    /// <summary>
    /// Wrapper whose only content is a repeated list, giving one root object for the whole level
    /// index.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLevelSetupList")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLevelSetupList")]
    public class PBLevelSetupList
    {
        public PBLevelSetupList() {}
        
        /// <summary>
        /// Entries read back in stored order; duplicates in idx or level_file are not detected
        /// here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"main_levels", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("main_levels", Order = 1)]
        public global::System.Collections.Generic.List<PBLevelSetup> main_levels = new global::System.Collections.Generic.List<PBLevelSetup>();
        
    }
    
    //三消教学
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBLevelTutorial")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBLevelTutorial")]
    public class PBLevelTutorial
    {
        /// <summary>
        /// Starts with tutorial_id 0, an empty name, repeated false and an empty steps list. The
        /// bool member named repeated is a plain field, not a protobuf repeated label.
        /// </summary>
        public PBLevelTutorial() {}
        
        //教学ID
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tutorial_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((uint)0)]
        [global::System.Xml.Serialization.XmlAttribute("tutorial_id")]
        public uint tutorial_id;
        
        //文件名称
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tutorial_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("tutorial_name")]
        public string tutorial_name = "";
        
        //是否需要反复出现
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"repeated", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::System.Xml.Serialization.XmlAttribute("repeated")]
        public bool repeated;
        
        //步骤
        [global::ProtoBuf.ProtoMember(4, Name=@"steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("steps", Order = 4)]
        public global::System.Collections.Generic.List<PBTutorialStep> steps = new global::System.Collections.Generic.List<PBTutorialStep>();
        
    }
}
