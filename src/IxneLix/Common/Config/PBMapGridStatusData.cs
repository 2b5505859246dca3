/*
 * Records one map grid cell's state as a record for protobuf-net and XmlSerializer: its grid_idx,
 * step_idx, an available flag and a status_id string.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBMapGridStatusData")]
    [XmlType(TypeName = @"PBMapGridStatusData")]
	public class PBMapGridStatusData
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"grid_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("grid_idx")]
        public int grid_idx;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"step_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("step_idx")]
        public int step_idx;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]

        [XmlAttribute("available")]
        public bool available;

        /// <summary>
        /// Declared last but tagged 2, since the tags 1 to 4 fix the wire layout. An empty
        /// status_id matches the default and is not written, and it reads back as the initializer's
        /// empty string rather than null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"status_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("status_id")]
        public string status_id = string.Empty;

	}
}
