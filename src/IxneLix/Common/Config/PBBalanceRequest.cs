/*
 * Has no fields, so it serializes to an empty protobuf body and carries meaning only through its
 * type.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBBalanceRequest")]
  [XmlType(TypeName="PBBalanceRequest")]
  public class PBBalanceRequest
  {
  }
}
