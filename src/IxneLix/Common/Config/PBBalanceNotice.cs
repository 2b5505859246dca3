/*
 * Wraps one player balance for sending; the balance stays null unless the sender sets it, and a
 * null balance is left out of both protobuf and XML output.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBBalanceNotice")]
  [XmlType(TypeName="PBBalanceNotice")]
  public class PBBalanceNotice
  {
    
    [XmlElement("balance", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="balance", DataFormat=DataFormat.Default)]
    public PBPlayerBalance balance = null;
  }
}
