#pragma warning disable 1591, 0612

namespace IxneLix.Common.Config
{
    //Icon atlas sizes per group and quality level (document atlas_group_config).
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBAtlasGroupConfig")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBAtlasGroupConfig")]
    public class PBAtlasGroupConfig
    {
        public PBAtlasGroupConfig() {}
        
        /// <summary>
        /// protobuf-net adds decoded groups to this existing list, so reading into an instance that
        /// already has groups appends to them rather than replacing them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"atlas_groups", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("atlas_groups", Order = 1)]
        public global::System.Collections.Generic.List<PBAtlasGroup> atlas_groups = new global::System.Collections.Generic.List<PBAtlasGroup>();
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBAtlasGroup")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBAtlasGroup")]
    public class PBAtlasGroup
    {
        public PBAtlasGroup() {}
        
        /// <summary>
        /// A null key is left out of both formats and reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlAttribute("key")]
        public string key;
        
        [global::ProtoBuf.ProtoMember(2, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("level", Order = 2)]
        public global::System.Collections.Generic.List<PBAtlasLevel> level = new global::System.Collections.Generic.List<PBAtlasLevel>();
        
    }
    
    //value: the AtlasManager.Level it is for.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBAtlasLevel")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBAtlasLevel")]
    public class PBAtlasLevel
    {
        public PBAtlasLevel() {}
        
        /// <summary>
        /// TwosComplement writes these ints as plain varints, so a negative value costs ten bytes;
        /// a value equal to the 0 default is not written and reads back as 0, and this holds for
        /// all four size fields below too.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("value")]
        public int value;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"atlasWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("atlasWidth")]
        public int atlasWidth;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"atlasHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("atlasHeight")]
        public int atlasHeight;
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iconWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("iconWidth")]
        public int iconWidth;
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"iconHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("iconHeight")]
        public int iconHeight;
        
    }
}
