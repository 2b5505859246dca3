/*
 * Pairs an item_id with a number as one entry in PBBoostersProduct.items. Both are written as XML
 * attributes and as optional protobuf fields.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBBoostersItems")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBBoostersItems")]
    public class PBBoostersItems
    {
        public PBBoostersItems() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttribute("item_id")]
        public uint item_id = default(uint);

        /// <summary>
        /// The number is a signed int under TwosComplement, so a negative value takes the full
        /// ten-byte varint. A value of 0 equals the DefaultValue and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("number")]
        public int number = default(int);
    }

}
