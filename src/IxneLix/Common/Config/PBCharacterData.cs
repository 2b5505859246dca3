/*
 * Describes one character: its id, a state enum and a list of nested pivotal-data entries. Fields
 * holding their initial values are left out of the output and restored by the field initializers
 * when read back.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBCharacterData")]
  [XmlType(TypeName="PBCharacterData")]
  public class PBCharacterData
  {
    
    [XmlAttribute("character_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="character_id", DataFormat=DataFormat.TwosComplement)]
    public int character_id = 0;
    /// <summary>
    /// The initial state is CS_Busy, not a none value, so a record read with no state field comes
    /// back busy.
    /// </summary>
    [XmlAttribute("character_state"), DefaultValue(ECharacterState.CS_Busy)]
    [ProtoMember(2, IsRequired=false, Name="character_state", DataFormat=DataFormat.TwosComplement)]
    public ECharacterState character_state = ECharacterState.CS_Busy;
    /// <summary>
    /// Each entry is a nested message under tag 3 and a pivotal_datas XML element.
    /// </summary>
    [XmlElement("pivotal_datas", Order=3)]
    [ProtoMember(3, Name="pivotal_datas", DataFormat=DataFormat.Default)]
    public List<PBCharacterPivotalData> pivotal_datas = new List<PBCharacterPivotalData>();
  }
}
