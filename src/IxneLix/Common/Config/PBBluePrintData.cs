/*
 * Stores one id and done flag as a plain record that protobuf-net and XmlSerializer can both read
 * and write, with no logic of its own.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBBluePrintData")]
    [XmlType(TypeName = @"PBBluePrintData")]
	public class PBBluePrintData
	{
		
        /// <summary>
        /// Zero is the declared default, so protobuf-net leaves an id of 0 out of its output, and a
        /// missing id reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("id")]
        public int id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"done", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]

        [XmlAttribute("done")]
        public bool done;
        
	}
}
