/*
 * Carries one player event as an enum type plus two generic integer parameters. Their meaning
 * depends on the event type and is not fixed here.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBPlayerEventData")]
  [XmlType(TypeName="PBPlayerEventData")]
  public class PBPlayerEventData
  {
    
    /// <summary>
    /// PE_NewBuilding is both the initial value and the default, so an event of that type writes no
    /// type field.
    /// </summary>
    [XmlAttribute("evt_type"), DefaultValue(EPlayerEventType.PE_NewBuilding)]
    [ProtoMember(1, IsRequired=false, Name="evt_type", DataFormat=DataFormat.TwosComplement)]
    public EPlayerEventType evt_type = EPlayerEventType.PE_NewBuilding;
    /// <summary>
    /// Negative parameters are allowed, but as two's-complement varints each takes ten bytes on the
    /// wire.
    /// </summary>
    [XmlAttribute("int_param1"), DefaultValue(0)]
    [ProtoMember(2, IsRequired=false, Name="int_param1", DataFormat=DataFormat.TwosComplement)]
    public int int_param1 = 0;
    [XmlAttribute("int_param2"), DefaultValue(0)]
    [ProtoMember(3, IsRequired=false, Name="int_param2", DataFormat=DataFormat.TwosComplement)]
    public int int_param2 = 0;
  }
}
