/*
 * Tracks the state of one task step: its state enum, the trigger event it waits for, how many
 * times that event has been counted, a timer id and money spent. Each field is left out of the
 * output while it holds its initial value.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBTaskStepRecord")]
  [XmlType(TypeName="PBTaskStepRecord")]
  public class PBTaskStepRecord
  {
    
    /// <summary>
    /// Step_None is both the initial value and the default, so a fresh step writes no state field.
    /// </summary>
    [XmlAttribute("step_state"), DefaultValue(ETaskStepState.Step_None)]
    [ProtoMember(1, IsRequired=false, Name="step_state", DataFormat=DataFormat.TwosComplement)]
    public ETaskStepState step_state = ETaskStepState.Step_None;
    /// <summary>
    /// Tag 2 is not used. event_code is tag 3, so numbering starts at state 1 and jumps to 3.
    /// </summary>
    [XmlAttribute("event_code"), DefaultValue(ETriggerEvent.Event_None)]
    [ProtoMember(3, IsRequired=false, Name="event_code", DataFormat=DataFormat.TwosComplement)]
    public ETriggerEvent event_code = ETriggerEvent.Event_None;
    [XmlAttribute("event_count"), DefaultValue(0)]
    [ProtoMember(4, IsRequired=false, Name="event_count", DataFormat=DataFormat.TwosComplement)]
    public int event_count = 0;
    /// <summary>
    /// The name wating_timer_id is kept as-is in the wire and XML names. Zero is the default and is
    /// not written.
    /// </summary>
    [XmlAttribute("wating_timer_id"), DefaultValue(0)]
    [ProtoMember(5, IsRequired=false, Name="wating_timer_id", DataFormat=DataFormat.TwosComplement)]
    public int wating_timer_id = 0;
    /// <summary>
    /// A signed int, so negative amounts are allowed, but each is written as a ten-byte varint.
    /// </summary>
    [XmlAttribute("spent_money"), DefaultValue(0)]
    [ProtoMember(6, IsRequired=false, Name="spent_money", DataFormat=DataFormat.TwosComplement)]
    public int spent_money = 0;
  }
}
