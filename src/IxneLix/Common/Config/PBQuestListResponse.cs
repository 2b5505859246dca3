/*
 * Returns one milestone record and a list of active quest records.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBQuestListResponse")]
  [XmlType(TypeName="PBQuestListResponse")]
  public class PBQuestListResponse
  {
    
    /// <summary>
    /// The name milstone is used as-is in the protobuf and XML names. Renaming only the protobuf
    /// Name keeps the tag 1 wire form but changes the XML element.
    /// </summary>
    [XmlElement("milstone", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="milstone", DataFormat=DataFormat.Default)]
    public PBTaskRecord milstone = null;
    [XmlElement("active_quests", Order=2)]
    [ProtoMember(2, Name="active_quests", DataFormat=DataFormat.Default)]
    public List<PBTaskRecord> active_quests = new List<PBTaskRecord>();
  }
}
