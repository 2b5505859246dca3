/*
 * Holds booster configuration that both protobuf-net and XmlSerializer can read: a list of
 * PBBoostersItem definitions, a list of PBBoostersProduct offers and three uint lists named front,
 * in_level and add_step. Each list is a public field created on construction, so it is not null
 * once the constructor has run. Field numbers 1 to 5 match XmlElement Order 1 to 5, so both
 * formats see the members in the same order.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBBoostersConfig")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBBoostersConfig")]
    public class PBBoostersConfig
    {
        public PBBoostersConfig() { }

        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("items", Order = 1)]
        public System.Collections.Generic.List<PBBoostersItem> items = new System.Collections.Generic.List<PBBoostersItem>();
  
        [global::ProtoBuf.ProtoMember(2, Name = @"products", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("products", Order = 2)]
        public System.Collections.Generic.List<PBBoostersProduct> products = new System.Collections.Generic.List<PBBoostersProduct>();
  
        /// <summary>
        /// TwosComplement writes each uint as a plain varint, so 5 takes one byte and 300 takes
        /// two. In XML, each value becomes its own front element, with no wrapper element around
        /// them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"front", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElement("front", Order = 3)]
        public System.Collections.Generic.List<uint> front = new System.Collections.Generic.List<uint>();
  
        [global::ProtoBuf.ProtoMember(4, Name = @"in_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElement("in_level", Order = 4)]
        public System.Collections.Generic.List<uint> in_level = new System.Collections.Generic.List<uint>();
  
        [global::ProtoBuf.ProtoMember(5, Name = @"add_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElement("add_step", Order = 5)]
        public System.Collections.Generic.List<uint> add_step = new System.Collections.Generic.List<uint>();
    }
}
