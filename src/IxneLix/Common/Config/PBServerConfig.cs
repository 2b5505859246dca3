/*
 * Holds the remote endpoints for a login server and a bi server, each as a url string and port
 * number, for protobuf-net and XmlSerializer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBServerConfig")]
    [XmlType(TypeName = @"PBServerConfig")]
	public class PBServerConfig
	{
		
        /// <summary>
        /// Each endpoint is a nested XML element. A null endpoint matches the default and is not
        /// written, so code reading this config may find either one null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"login_srv", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]

        [XmlElement("login_srv", Order = 1)]
        public PBServerRemoteEndConfig login_srv;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"bi_srv", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]

        [XmlElement("bi_srv", Order = 2)]
        public PBServerRemoteEndConfig bi_srv;

	}

    [global::System.Serializable, ProtoContract(Name = @"PBServerRemoteEndConfig")]
    [XmlType(TypeName = @"PBServerRemoteEndConfig")]
	public class PBServerRemoteEndConfig
	{
		
        /// <summary>
        /// port is tag 2 and url tag 1, and a port of 0 is omitted as the default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("port")]
        public int port;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("url")]
        public string url = string.Empty;

	}
}
