/*
 * Groups a player's task records into four lists of the same record type, each with its own
 * protobuf tag and XML element name.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBPlayerTaskData")]
  [XmlType(TypeName="PBPlayerTaskData")]
  public class PBPlayerTaskData
  {
    
    /// <summary>
    /// One record type serves all four lists, so a record's category comes only from the list it is
    /// in. Each list starts empty and is appended to when read.
    /// </summary>
    [XmlElement("milestones", Order=1)]
    [ProtoMember(1, Name="milestones", DataFormat=DataFormat.Default)]
    public List<PBTaskRecord> milestones = new List<PBTaskRecord>();
    [XmlElement("quests", Order=2)]
    [ProtoMember(2, Name="quests", DataFormat=DataFormat.Default)]
    public List<PBTaskRecord> quests = new List<PBTaskRecord>();
    [XmlElement("stories", Order=3)]
    [ProtoMember(3, Name="stories", DataFormat=DataFormat.Default)]
    public List<PBTaskRecord> stories = new List<PBTaskRecord>();
    [XmlElement("achievements", Order=4)]
    [ProtoMember(4, Name="achievements", DataFormat=DataFormat.Default)]
    public List<PBTaskRecord> achievements = new List<PBTaskRecord>();
  }
}
