/*
 * Defines two protobuf-net and XmlSerializer contracts: PBLoginInitConfig holds an id, a
 * cameraPointId and a list of PBLoginCharacter entries, and each character holds two integer rates
 * and two integer lists. Every property maps to a numbered protobuf tag and to an XML attribute or
 * repeated element. ToString prints the nested list through list2string, so a config's text
 * includes each character's own ToString output.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBLoginInitConfig")]
  [XmlType(TypeName = "PBLoginInitConfig")]
  public class PBLoginInitConfig
  {
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor, and protobuf-net calls it to create
    /// the object before it fills the members.
    /// </summary>
    public PBLoginInitConfig() {}
    
    private int _id;
    /// <summary>
    /// Tag 1 is written as a plain varint. With IsRequired false, protobuf-net may leave out a zero
    /// value, and a reader then gets 0 from the field default anyway.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id")]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _cameraPointId;
    [ProtoMember(2, IsRequired = false, Name = @"cameraPointId", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("cameraPointId")]
    public int cameraPointId
    {
      get { return _cameraPointId; }
      set { _cameraPointId = value; }
    }
    /// <summary>
    /// Starts as an empty list so deserializers can append into it, and ToString sees null only if
    /// a caller assigns null through the setter.
    /// </summary>
    private List<PBLoginCharacter> _characters = new List<PBLoginCharacter>();
    [ProtoMember(3, Name = @"characters", DataFormat = DataFormat.Default)]
    [XmlElement("characters")]
    public List<PBLoginCharacter> characters
    {
      get { return _characters; }
      set { _characters = value; }
    }

    public override string ToString()
    {
      // Doubled braces emit literal braces: id 3, cameraPointId 7 and no characters give
      // [PBLoginInitConfig]{id:3, cameraPointId:7, characters:[]}.
      return string.Format("[PBLoginInitConfig]{{id:{0}, cameraPointId:{1}, characters:{2}}}",
                           id, cameraPointId, list2string(characters));
    }

    /// <summary>
    /// Formats each element with "{0}" and joins the results with comma and space inside brackets,
    /// so {1, 2} gives [1, 2]. A null element gives an empty entry, and the list itself must not be
    /// null because Count is read first.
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
  
  [Serializable, ProtoContract(Name = @"PBLoginCharacter")]
  [XmlType(TypeName = "PBLoginCharacter")]
  public class PBLoginCharacter
  {
    public PBLoginCharacter() {}
    
    private int _display_rate;
    [ProtoMember(1, IsRequired = false, Name = @"display_rate", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("display_rate")]
    public int display_rate
    {
      get { return _display_rate; }
      set { _display_rate = value; }
    }
    private int _greet_rate;
    [ProtoMember(2, IsRequired = false, Name = @"greet_rate", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("greet_rate")]
    public int greet_rate
    {
      get { return _greet_rate; }
      set { _greet_rate = value; }
    }
    private List<int> _characterId = new List<int>();
    /// <summary>
    /// Without packing, each int is written as its own tag-3 varint in list order, and XML writes
    /// one characterId element per value with no wrapper element.
    /// </summary>
    [ProtoMember(3, Name = @"characterId", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("characterId")]
    public List<int> characterId
    {
      get { return _characterId; }
      set { _characterId = value; }
    }
    private List<int> _characterPointId = new List<int>();
    [ProtoMember(4, Name = @"characterPointId", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("characterPointId")]
    public List<int> characterPointId
    {
      get { return _characterPointId; }
      set { _characterPointId = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBLoginCharacter]{{display_rate:{0}, greet_rate:{1}, characterId:{2}, characterPointId:{3}}}",
                           display_rate, greet_rate, list2string(characterId), list2string(characterPointId));
    }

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
