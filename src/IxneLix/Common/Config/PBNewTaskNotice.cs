/*
 * Announces a new task through its id and, when set, the full task sheet.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBNewTaskNotice")]
  [XmlType(TypeName="PBNewTaskNotice")]
  public class PBNewTaskNotice
  {
    
    [XmlAttribute("task_id"), DefaultValue(0)]
    [ProtoMember(1, IsRequired=false, Name="task_id", DataFormat=DataFormat.TwosComplement)]
    public int task_id = 0;
    /// <summary>
    /// Null unless the sender fills it. A null task is left out of the output, so readers must
    /// check before use.
    /// </summary>
    [XmlElement("task", Order=2), DefaultValue((string) null)]
    [ProtoMember(2, IsRequired=false, Name="task", DataFormat=DataFormat.Default)]
    public PBTaskSheet task = null;
  }
}
