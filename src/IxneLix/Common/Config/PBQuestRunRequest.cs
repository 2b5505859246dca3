/*
 * Sends one quest id. A zero id is left out of the output, and a reader with no field gets 0.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBQuestRunRequest")]
  [XmlType(TypeName="PBQuestRunRequest")]
  public class PBQuestRunRequest
  {
    
    [XmlAttribute("quest_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="quest_id", DataFormat=DataFormat.TwosComplement)]
    public int quest_id = 0;
  }
}
