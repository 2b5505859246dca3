/*
 * Holds the starting setup for a new player: a template profile plus lists of task ids and mail
 * ids.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBNewbiesConfig")]
  [XmlType(TypeName="PBNewbiesConfig")]
  public class PBNewbiesConfig
  {
    
    /// <summary>
    /// Null by default and then left out of the output. Code using this config should check for
    /// null before reading the template.
    /// </summary>
    [XmlElement("newbie_profile", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="newbie_profile", DataFormat=DataFormat.Default)]
    public PBPlayerProfile newbie_profile = null;
    /// <summary>
    /// Each id is written as its own repeated varint, not packed. Duplicates are kept as they are.
    /// </summary>
    [XmlElement("newbie_task_id", Order=2)]
    [ProtoMember(2, Name="newbie_task_id", DataFormat=DataFormat.TwosComplement)]
    public List<int> newbie_task_id = new List<int>();
    [XmlElement("newbie_mail_id", Order=3)]
    [ProtoMember(3, Name="newbie_mail_id", DataFormat=DataFormat.TwosComplement)]
    public List<int> newbie_mail_id = new List<int>();
  }
}
