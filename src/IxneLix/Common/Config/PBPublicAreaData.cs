/*
 * Holds a public area's id, milestone, done flag and a list of unlocked trigger ids, as a record
 * for protobuf-net and XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBPublicAreaData")]
    [XmlType(TypeName = @"PBPublicAreaData")]
	public class PBPublicAreaData
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("id")]
        public int id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"milestone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("milestone")]
        public int milestone;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"done", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]

        [XmlAttribute("done")]
        public bool done;

        
        /// <summary>
        /// Without IsPacked, protobuf-net writes each int with its own tag, and in XML each one
        /// becomes a separate unlockedTriggers element. The list keeps its order and allows
        /// duplicates.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"unlockedTriggers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("unlockedTriggers", Order = 4)]
		public List<int> unlockedTriggers = new List<int>();

	}
}
