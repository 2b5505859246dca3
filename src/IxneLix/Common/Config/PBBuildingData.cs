/*
 * Describes one building's saved state: its id, current appearance, a time value, a state enum and
 * the appearance ids already unlocked. Scalars become XML attributes and the id list becomes
 * repeated elements. Each scalar equal to its initial value is left out of the protobuf output and
 * restored from the field initializer on read.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBBuildingData")]
  [XmlType(TypeName="PBBuildingData")]
  public class PBBuildingData
  {
    
    [XmlAttribute("building_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="building_id", DataFormat=DataFormat.TwosComplement)]
    public int building_id = 0;
    [XmlAttribute("cur_appearance_id"), DefaultValue(0)]
    [ProtoMember(2, IsRequired=false, Name="cur_appearance_id", DataFormat=DataFormat.TwosComplement)]
    public int cur_appearance_id = 0;
    [XmlAttribute("building_time"), DefaultValue(0)]
    [ProtoMember(3, IsRequired=false, Name="building_time", DataFormat=DataFormat.TwosComplement)]
    public int building_time = 0;
    /// <summary>
    /// The enum travels as its numeric value. A building still in BS_New writes nothing for this
    /// field.
    /// </summary>
    [XmlAttribute("building_state"), DefaultValue(EBuildingState.BS_New)]
    [ProtoMember(4, IsRequired=false, Name="building_state", DataFormat=DataFormat.TwosComplement)]
    public EBuildingState building_state = EBuildingState.BS_New;
    /// <summary>
    /// A plain repeated varint field, not packed, so each id carries its own tag on the wire.
    /// </summary>
    [XmlElement("unlock_appearance_ids", Order=5)]
    [ProtoMember(5, Name="unlock_appearance_ids", DataFormat=DataFormat.TwosComplement)]
    public List<int> unlock_appearance_ids = new List<int>();
  }
}
