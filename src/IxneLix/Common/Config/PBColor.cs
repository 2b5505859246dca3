#pragma warning disable 1591, 0612

using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    //Sheet row: a character colour, components 0..1.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBColor")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBColor")]
    public class PBColor
    {
        public PBColor() {}
        
        /// <summary>
        /// id is a plain varint; 0 is the default and is left out on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("id")]
        public int id;
        
        /// <summary>
        /// FixedSize stores each float as four raw bytes whatever its value; a component equal to
        /// the 0 default is not written and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"red", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [global::System.Xml.Serialization.XmlAttribute("red")]
        public float red;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"green", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [global::System.Xml.Serialization.XmlAttribute("green")]
        public float green;
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"blue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [global::System.Xml.Serialization.XmlAttribute("blue")]
        public float blue;
        
    }
    
    /// <summary>
    /// Attachment points of a character: the index into CharacterBoneInfo.m_BoneArray (0..35).
    /// </summary>
    [ProtoContract(Name = "EStickBone")]
    [XmlType(TypeName = "EStickBone")]
    public enum EStickBone
    {
        /// <summary>
        /// root is 0, so an unset bone field reads back as root; the XmlEnum texts keep the
        /// mixed-case fx_ names exactly as they appear in XML.
        /// </summary>
        [ProtoEnum(Name = "root", Value = 0)]
        [XmlEnum("root")]
        root = 0,
        [ProtoEnum(Name = "head", Value = 1)]
        [XmlEnum("head")]
        head = 1,
        [ProtoEnum(Name = "fx_WeaponL01", Value = 2)]
        [XmlEnum("fx_WeaponL01")]
        fx_WeaponL01 = 2,
        [ProtoEnum(Name = "fx_WeaponR01", Value = 3)]
        [XmlEnum("fx_WeaponR01")]
        fx_WeaponR01 = 3
    }
}
