/*
 * Describes a booster product for protobuf-net and XmlSerializer: an id, a list of PBBoostersItems
 * entries, name, description and icon texts, a price, an unlock level with its description, and
 * two uint counts. Scalar and string members are XML attributes, while items is a repeated
 * element. One product element therefore carries its attributes and nests one items element per
 * entry. PBBoostersConfig.products and PBLevelBoosters.front both hold lists of these products.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBBoostersProduct")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBBoostersProduct")]
    public class PBBoostersProduct
    {
        public PBBoostersProduct() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttribute("id")]
        public uint id = default(uint);

        /// <summary>
        /// The items list has no DefaultValue and is created on construction. An empty list writes
        /// nothing in either format and reads back as the same empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("items", Order = 2)]
        public System.Collections.Generic.List<PBBoostersItems> items = new System.Collections.Generic.List<PBBoostersItems>();

        /// <summary>
        /// String members start as the empty string, which equals their DefaultValue. A product
        /// with no name, description, icon or unlock text carries none of those fields, and reading
        /// it back leaves them empty rather than null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("name")]
        public string name = "";

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("description")]
        public string description = "";

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("price")]
        public int price = default(int);

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"unlocked_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("unlocked_level")]
        public int unlocked_level = default(int);

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("icon")]
        public string icon = "";

        /// <summary>
        /// bind_count and init_count are uints encoded as varints, so their range is 0 to
        /// 4294967295 and they are never negative.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"bind_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttribute("bind_count")]
        public uint bind_count = default(uint);

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"init_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttribute("init_count")]
        public uint init_count = default(uint);

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"unlock_description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("unlock_description")]
        public string unlock_description = "";
    }

}
