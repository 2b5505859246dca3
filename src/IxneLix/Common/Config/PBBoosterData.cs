/*
 * Pairs a booster product id with a quantity, both unsigned varints that are left out of the
 * output when zero and read back as zero when absent.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBBoosterData")]
  [XmlType(TypeName="PBBoosterData")]
  public class PBBoosterData
  {
    
    [XmlAttribute("booster_product_id"), DefaultValue(0L)]
    [ProtoMember(1, IsRequired=false, Name="booster_product_id", DataFormat=DataFormat.TwosComplement)]
    public uint booster_product_id = 0;
    /// <summary>
    /// Being uint, quantity cannot go negative; subtracting past zero wraps to a large value unless
    /// the arithmetic is checked.
    /// </summary>
    [XmlAttribute("quantity"), DefaultValue(0L)]
    [ProtoMember(2, IsRequired=false, Name="quantity", DataFormat=DataFormat.TwosComplement)]
    public uint quantity = 0;
  }
}
