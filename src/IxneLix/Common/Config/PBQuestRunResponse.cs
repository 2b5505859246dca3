/*
 * Returns a quest id with a step index. Both are left out of the output when zero and read back as
 * zero.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBQuestRunResponse")]
  [XmlType(TypeName="PBQuestRunResponse")]
  public class PBQuestRunResponse
  {
    
    [XmlAttribute("quest_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="quest_id", DataFormat=DataFormat.TwosComplement)]
    public int quest_id = 0;
    /// <summary>
    /// Step 0 and a missing field read the same, so a receiver cannot tell them apart.
    /// </summary>
    [XmlAttribute("step_index"), DefaultValue(0)]
    [ProtoMember(2, IsRequired=false, Name="step_index", DataFormat=DataFormat.TwosComplement)]
    public int step_index = 0;
  }
}
