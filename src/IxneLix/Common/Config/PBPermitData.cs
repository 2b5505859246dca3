/*
 * Pairs a permit id with a date kept as an unparsed string, for protobuf-net and XmlSerializer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBPermitData")]
    [XmlType(TypeName = @"PBPermitData")]
	public class PBPermitData
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("id")]
        public int id;

        /// <summary>
        /// The initializer and DefaultValue both use the empty string, so an omitted date reads
        /// back as empty, not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"date", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("date")]
        public string date = string.Empty;
        
	}
}
