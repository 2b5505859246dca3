/*
 * Describes roads as data. A manifest lists PBMapRoad entries in two groups, districtRoads and
 * mapRoads, and each road holds a roadId and the ordered grid indices it covers. PBRoadData pairs
 * a roadId with a roadName, so roadId is the field the layout and naming records have in common.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{	
    [global::System.Serializable, ProtoContract(Name = @"PBRoadManifest")]
    [XmlType(TypeName = @"PBRoadManifest")]
	public class PBRoadManifest
	{
		
        [global::ProtoBuf.ProtoMember(1, Name = @"districtRoads", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("districtRoads", Order = 1)]
		public List<PBMapRoad> districtRoads = new List<PBMapRoad>();

        
        /// <summary>
        /// Both groups use the same PBMapRoad type; which group a road sits in is the only thing
        /// that sets it apart in this data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"mapRoads", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("mapRoads", Order = 2)]
		public List<PBMapRoad> mapRoads = new List<PBMapRoad>();

	}

    [global::System.Serializable, ProtoContract(Name = @"PBMapRoad")]
    [XmlType(TypeName = @"PBMapRoad")]
	public class PBMapRoad
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"roadId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("roadId")]
        public int roadId;

        
        /// <summary>
        /// Grid indices keep the order they were written in and may repeat; each index is its own
        /// gridIndex element in XML.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"gridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("gridIndex", Order = 2)]
		public List<int> gridIndex = new List<int>();

	}

    [global::System.Serializable, ProtoContract(Name = @"PBRoadData")]
    [XmlType(TypeName = @"PBRoadData")]
	public class PBRoadData
	{
		
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"roadId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]

        [XmlAttribute("roadId")]
        public int roadId;

        /// <summary>
        /// An empty roadName is the default and is left out of protobuf output, reading back as the
        /// empty string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"roadName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]

        [XmlAttribute("roadName")]
        public string roadName = string.Empty;

	}
}
