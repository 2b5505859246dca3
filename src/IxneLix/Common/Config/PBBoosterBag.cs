/*
 * Holds a player's booster entries, written as repeated protobuf field 1 and as one boosters XML
 * element per entry.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBBoosterBag")]
  [XmlType(TypeName="PBBoosterBag")]
  public class PBBoosterBag
  {
    
    /// <summary>
    /// Starts as an empty list so callers can add entries without a null check, and readers append
    /// into it.
    /// </summary>
    [XmlElement("boosters", Order=1)]
    [ProtoMember(1, Name="boosters", DataFormat=DataFormat.Default)]
    public List<PBBoosterData> boosters = new List<PBBoosterData>();
  }
}
