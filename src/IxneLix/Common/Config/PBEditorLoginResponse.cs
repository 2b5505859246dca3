/*
 * Response that carries one nested level-list tree, which is null and left out of the output
 * unless the sender sets it.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBEditorLoginResponse")]
  [XmlType(TypeName="PBEditorLoginResponse")]
  public class PBEditorLoginResponse
  {
    
    [XmlElement("list_tree", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="list_tree", DataFormat=DataFormat.Default)]
    public PBLevelListDetail list_tree = null;
  }
}
