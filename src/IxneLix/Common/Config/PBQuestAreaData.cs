/*
 * Pairs a string questId with an ordered list of string steps for protobuf-net and XmlSerializer,
 * and prints both through ToString.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBQuestAreaData")]
  [XmlType(TypeName = "PBQuestAreaData")]
  public class PBQuestAreaData
  {
    public PBQuestAreaData() {}
    
    private string _questId;
    [ProtoMember(1, IsRequired = false, Name = @"questId", DataFormat = DataFormat.Default)]
    [XmlAttribute("questId")]
    public string questId
    {
      get { return _questId; }
      set { _questId = value; }
    }
    private List<string> _steps = new List<string>();
    /// <summary>
    /// Each step is a separate length-delimited tag-2 string kept in order. A null entry prints as
    /// empty in list2string.
    /// </summary>
    [ProtoMember(2, Name = @"steps", DataFormat = DataFormat.Default)]
    [XmlElement("steps")]
    public List<string> steps
    {
      get { return _steps; }
      set { _steps = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBQuestAreaData]{{questId:{0}, steps:{1}}}",
                           questId, list2string(steps));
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
