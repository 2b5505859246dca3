/*
 * Holds a player's currency-like counters and one 64-bit time point. Each field is left out of the
 * output when it equals its declared default, and a reader restores that default from the
 * initializer.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBPlayerBalance")]
  [XmlType(TypeName="PBPlayerBalance")]
  public class PBPlayerBalance
  {
    
    /// <summary>
    /// The default here is 8, not 0. A balance of 8 hearts writes nothing, while 0 hearts is
    /// written because it differs from the default.
    /// </summary>
    [XmlAttribute("heart"), DefaultValue(8)]
    [ProtoMember(1, IsRequired=false, Name="heart", DataFormat=DataFormat.TwosComplement)]
    public int heart = 8;
    [XmlAttribute("star"), DefaultValue(888)]
    [ProtoMember(2, IsRequired=false, Name="star", DataFormat=DataFormat.TwosComplement)]
    public int star = 888;
    [XmlAttribute("gold_coin"), DefaultValue(8888)]
    [ProtoMember(3, IsRequired=false, Name="gold_coin", DataFormat=DataFormat.TwosComplement)]
    public int gold_coin = 8888;
    [XmlAttribute("dye"), DefaultValue(0)]
    [ProtoMember(4, IsRequired=false, Name="dye", DataFormat=DataFormat.TwosComplement)]
    public int dye = 0;
    /// <summary>
    /// A long varint, so values beyond the int range still encode. Zero is left out of the output.
    /// </summary>
    [XmlAttribute("lives_cd_timepoint"), DefaultValue(0L)]
    [ProtoMember(5, IsRequired=false, Name="lives_cd_timepoint", DataFormat=DataFormat.TwosComplement)]
    public long lives_cd_timepoint = 0L;
  }
}
