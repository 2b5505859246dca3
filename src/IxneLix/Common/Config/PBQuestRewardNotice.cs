/*
 * Reports a quest's record together with the packed reward item. Either may be null, and a null
 * one is left out of the output.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBQuestRewardNotice")]
  [XmlType(TypeName="PBQuestRewardNotice")]
  public class PBQuestRewardNotice
  {
    
    [XmlElement("quest_record", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="quest_record", DataFormat=DataFormat.Default)]
    public PBTaskRecord quest_record = null;
    /// <summary>
    /// Null when the sender attaches no reward, so receivers must check before reading it.
    /// </summary>
    [XmlElement("reward", Order=2), DefaultValue((string) null)]
    [ProtoMember(2, IsRequired=false, Name="reward", DataFormat=DataFormat.Default)]
    public PBPackedItem reward = null;
  }
}
