/*
 * Request holding a parent id string and a depth. Both are left out of the output while they hold
 * their defaults.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBEditorLoginRequest")]
  [XmlType(TypeName="PBEditorLoginRequest")]
  public class PBEditorLoginRequest
  {
    
    [XmlAttribute("parent_id"), DefaultValue("")]
    [ProtoMember(1, IsRequired=false, Name="parent_id", DataFormat=DataFormat.Default)]
    public string parent_id = string.Empty;
    /// <summary>
    /// Depth starts at 1, so a reader that gets no depth field sees 1, not 0.
    /// </summary>
    [XmlAttribute("depth"), DefaultValue(1)]
    [ProtoMember(2, IsRequired=false, Name="depth", DataFormat=DataFormat.TwosComplement)]
    public int depth = 1;
  }
}
