/*
 * Lists PBBoostersProduct entries under the single member front. protobuf-net writes it as field
 * 1, and XML writes one front element per product. The list is created on construction.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBLevelBoosters")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBLevelBoosters")]
    public class PBLevelBoosters
    {
        public PBLevelBoosters() { }

        [global::ProtoBuf.ProtoMember(1, Name = @"front", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElement("front", Order = 1)]
        public System.Collections.Generic.List<PBBoostersProduct> front = new System.Collections.Generic.List<PBBoostersProduct>();
    }
}
