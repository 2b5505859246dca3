/*
 * Has the same three fields and tags as PBLevelRecord, so the same bytes decode as either type,
 * though the contract names differ.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBLevelReplay")]
  [XmlType(TypeName="PBLevelReplay")]
  public class PBLevelReplay
  {
    
    [XmlAttribute("level_id"), DefaultValue(0L)]
    [ProtoMember(1, IsRequired=false, Name="level_id", DataFormat=DataFormat.TwosComplement)]
    public uint level_id = 0;
    [XmlAttribute("level_no"), DefaultValue(0L)]
    [ProtoMember(2, IsRequired=false, Name="level_no", DataFormat=DataFormat.TwosComplement)]
    public uint level_no = 0;
    /// <summary>
    /// Repeated unsigned seeds in list order, written unpacked with one tag per value.
    /// </summary>
    [XmlElement("used_seed", Order=3)]
    [ProtoMember(3, Name="used_seed", DataFormat=DataFormat.TwosComplement)]
    public List<uint> used_seed = new List<uint>();
  }
}
