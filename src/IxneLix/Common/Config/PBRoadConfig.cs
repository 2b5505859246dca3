/*
 * Describes a road record with integer id, step and roadId fields and string area and defaultName
 * fields. It is serialized by protobuf-net tags and XmlSerializer attributes, and ToString prints
 * all five values.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBRoadConfig")]
  [XmlType(TypeName = "PBRoadConfig")]
  public class PBRoadConfig
  {
    public PBRoadConfig() {}
    
    private int _id;
    /// <summary>
    /// The three integers use plain varints on tags 1, 3 and 4, and the two strings use tags 2 and
    /// 5.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id")]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _area;
    [ProtoMember(2, IsRequired = false, Name = @"area", DataFormat = DataFormat.Default)]
    [XmlAttribute("area")]
    public string area
    {
      get { return _area; }
      set { _area = value; }
    }
    private int _step;
    [ProtoMember(3, IsRequired = false, Name = @"step", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("step")]
    public int step
    {
      get { return _step; }
      set { _step = value; }
    }
    private int _roadId;
    [ProtoMember(4, IsRequired = false, Name = @"roadId", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("roadId")]
    public int roadId
    {
      get { return _roadId; }
      set { _roadId = value; }
    }
    private string _defaultName;
    [ProtoMember(5, IsRequired = false, Name = @"defaultName", DataFormat = DataFormat.Default)]
    [XmlAttribute("defaultName")]
    public string defaultName
    {
      get { return _defaultName; }
      set { _defaultName = value; }
    }

    public override string ToString()
    {
      // Uses no list2string because the type has no lists. Null strings appear as empty text, for
      // example area:, when area is null.
      return string.Format("[PBRoadConfig]{{id:{0}, area:{1}, step:{2}, roadId:{3}, defaultName:{4}}}",
                           id, area, step, roadId, defaultName);
    }
  }
}
