/*
 * Holds progress for one task: id, state, parent id, finished prerequisite ids, an active count,
 * done and total step counts, and the current step in progress. Protobuf tags follow field
 * meaning, not declaration order: task_state is 7, parent_task_id 2 and active_count 3. XML
 * element order applies only to the list and the nested step.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBTaskRecord")]
  [XmlType(TypeName="PBTaskRecord")]
  public class PBTaskRecord
  {
    
    [XmlAttribute("task_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="task_id", DataFormat=DataFormat.TwosComplement)]
    public int task_id = 0;
    /// <summary>
    /// Tag 7 is fixed on the wire. Moving this declaration does not change the encoding, but
    /// renumbering it would.
    /// </summary>
    [XmlAttribute("task_state"), DefaultValue(ETaskXState.TS_None)]
    [ProtoMember(7, IsRequired=false, Name="task_state", DataFormat=DataFormat.TwosComplement)]
    public ETaskXState task_state = ETaskXState.TS_None;
    [XmlAttribute("parent_task_id"), DefaultValue(0)]
    [ProtoMember(2, IsRequired=false, Name="parent_task_id", DataFormat=DataFormat.TwosComplement)]
    public int parent_task_id = 0;
    /// <summary>
    /// Finished prerequisite task ids as unpacked repeated varints, written in list order as XML
    /// element order 4.
    /// </summary>
    [XmlElement("done_pre_task", Order=4)]
    [ProtoMember(4, Name="done_pre_task", DataFormat=DataFormat.TwosComplement)]
    public List<int> done_pre_task = new List<int>();
    [XmlAttribute("active_count"), DefaultValue(0)]
    [ProtoMember(3, IsRequired=false, Name="active_count", DataFormat=DataFormat.TwosComplement)]
    public int active_count = 0;
    /// <summary>
    /// done_step and total_step are separate counters. For example, 2 of 5 steps is stored as 2 and
    /// 5, and nothing shown here keeps done_step at or below total_step.
    /// </summary>
    [XmlAttribute("done_step"), DefaultValue(0)]
    [ProtoMember(8, IsRequired=false, Name="done_step", DataFormat=DataFormat.TwosComplement)]
    public int done_step = 0;
    [XmlAttribute("total_step"), DefaultValue(0)]
    [ProtoMember(9, IsRequired=false, Name="total_step", DataFormat=DataFormat.TwosComplement)]
    public int total_step = 0;
    /// <summary>
    /// Null when no step is in progress, and then left out of the output. Step details are read
    /// from this nested record.
    /// </summary>
    [XmlElement("current_step", Order=10), DefaultValue((string) null)]
    [ProtoMember(10, IsRequired=false, Name="current_step", DataFormat=DataFormat.Default)]
    public PBTaskStepRecord current_step = null;
  }
}
