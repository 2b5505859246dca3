/*
 * Describes one area record for protobuf-net and XmlSerializer. It carries an integer id, three
 * strings, a focusPoint integer and two integer lists. Scalars become XML attributes, the lists
 * become repeated elements, and ToString formats the lists through list2string.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBPublicAreaConfig")]
  [XmlType(TypeName = "PBPublicAreaConfig")]
  public class PBPublicAreaConfig
  {
    public PBPublicAreaConfig() {}
    
    private int _id;
    [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id")]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// icon, name and gift are length-delimited strings on tags 2 to 4. A null value is not written
    /// and reads back as null.
    /// </summary>
    private string _icon;
    [ProtoMember(2, IsRequired = false, Name = @"icon", DataFormat = DataFormat.Default)]
    [XmlAttribute("icon")]
    public string icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    private string _name;
    [ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
    [XmlAttribute("name")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _gift;
    [ProtoMember(4, IsRequired = false, Name = @"gift", DataFormat = DataFormat.Default)]
    [XmlAttribute("gift")]
    public string gift
    {
      get { return _gift; }
      set { _gift = value; }
    }
    private int _focusPoint;
    /// <summary>
    /// focusPoint is stored only as an integer; this type does not look up or validate what it
    /// points at.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name = @"focusPoint", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("focusPoint")]
    public int focusPoint
    {
      get { return _focusPoint; }
      set { _focusPoint = value; }
    }
    private List<int> _initialTrigger = new List<int>();
    /// <summary>
    /// Repeated varints on tag 6 in list order. An empty list writes nothing and reads back as the
    /// constructor's empty list.
    /// </summary>
    [ProtoMember(6, Name = @"initialTrigger", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("initialTrigger")]
    public List<int> initialTrigger
    {
      get { return _initialTrigger; }
      set { _initialTrigger = value; }
    }
    private List<int> _unlockAreaIds = new List<int>();
    /// <summary>
    /// Same encoding on tag 7. Duplicate ids are kept as given.
    /// </summary>
    [ProtoMember(7, Name = @"unlockAreaIds", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("unlockAreaIds")]
    public List<int> unlockAreaIds
    {
      get { return _unlockAreaIds; }
      set { _unlockAreaIds = value; }
    }

    public override string ToString()
    {
      // Null strings print as empty text, and lists print in bracket form, such as unlockAreaIds
      // [4, 5].
      return string.Format("[PBPublicAreaConfig]{{id:{0}, icon:{1}, name:{2}, gift:{3}, focusPoint:{4}, initialTrigger:{5}, unlockAreaIds:{6}}}",
                           id, icon, name, gift, focusPoint, list2string(initialTrigger), list2string(unlockAreaIds));
    }

    /// <summary>
    /// Formats each element with "{0}" and joins the results with comma and space, so an empty list
    /// gives []. A null list throws at Count.
    /// </summary>
    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
}
