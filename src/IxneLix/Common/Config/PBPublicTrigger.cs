/*
 * Describes one trigger record for protobuf-net and XmlSerializer. It has four integer fields on
 * tags 1 to 4 and a list of further trigger ids on tag 5, and ToString prints the list through
 * list2string.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBPublicTrigger")]
  [XmlType(TypeName = "PBPublicTrigger")]
  public class PBPublicTrigger
  {
    public PBPublicTrigger() {}
    
    private int _id;
    [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id")]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _buildingId;
    [ProtoMember(2, IsRequired = false, Name = @"buildingId", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("buildingId")]
    public int buildingId
    {
      get { return _buildingId; }
      set { _buildingId = value; }
    }
    private int _milestone;
    [ProtoMember(3, IsRequired = false, Name = @"milestone", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("milestone")]
    public int milestone
    {
      get { return _milestone; }
      set { _milestone = value; }
    }
    private int _focusId;
    [ProtoMember(4, IsRequired = false, Name = @"focusId", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("focusId")]
    public int focusId
    {
      get { return _focusId; }
      set { _focusId = value; }
    }
    private List<int> _unlockTriggerIds = new List<int>();
    /// <summary>
    /// Ids are repeated tag-5 varints in list order. The list is never null unless a caller sets it
    /// to null, and this type follows no id references.
    /// </summary>
    [ProtoMember(5, Name = @"unlockTriggerIds", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("unlockTriggerIds")]
    public List<int> unlockTriggerIds
    {
      get { return _unlockTriggerIds; }
      set { _unlockTriggerIds = value; }
    }

    public override string ToString()
    {
      // With id 2, buildingId 9, milestone 1, focusId 0 and ids {3, 4}, this gives
      // [PBPublicTrigger]{id:2, buildingId:9, milestone:1, focusId:0, unlockTriggerIds:[3, 4]}.
      return string.Format("[PBPublicTrigger]{{id:{0}, buildingId:{1}, milestone:{2}, focusId:{3}, unlockTriggerIds:{4}}}",
                           id, buildingId, milestone, focusId, list2string(unlockTriggerIds));
    }

    /// <summary>
    /// Joins element strings with comma and space inside brackets; a null element gives an empty
    /// entry.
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
