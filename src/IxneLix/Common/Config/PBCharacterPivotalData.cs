/*
 * Pairs a pivotal_id with a reward value as a plain record for protobuf-net and XmlSerializer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBCharacterPivotalData")]
    [XmlType(TypeName = @"PBCharacterPivotalData")]
	public class PBCharacterPivotalData
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"pivotal_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("pivotal_id")]
        public int pivotal_id;

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative reward takes ten bytes,
        /// while a reward of 0 is skipped as the default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("reward")]
        public int reward;

	}
}
