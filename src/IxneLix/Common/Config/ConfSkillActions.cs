/*
 * Protobuf-net record grouping three ConfSkillSegment messages, sta_seg, pro_seg and end_seg,
 * under an integer id. It also holds an integer skill_material_type, an integer effect_id and two
 * bool flags whose names refer to sta_seg. Each segment is null until set or read from the data,
 * so any of the three can be missing independently of the others.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfSkillActions
  {
    public ConfSkillActions() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// The segments start as null rather than as empty objects, so a caller must null-check each
    /// one before reading its total_time or lists.
    /// </summary>
    private ConfSkillSegment _sta_seg = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="sta_seg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ConfSkillSegment sta_seg
    {
      get { return _sta_seg; }
      set { _sta_seg = value; }
    }
    private ConfSkillSegment _pro_seg = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="pro_seg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ConfSkillSegment pro_seg
    {
      get { return _pro_seg; }
      set { _pro_seg = value; }
    }
    private ConfSkillSegment _end_seg = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="end_seg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ConfSkillSegment end_seg
    {
      get { return _end_seg; }
      set { _end_seg = value; }
    }
    /// <summary>
    /// skill_material_type is a raw int with no enum behind it, so any value is stored unchecked.
    /// </summary>
    private int _skill_material_type = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="skill_material_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int skill_material_type
    {
      get { return _skill_material_type; }
      set { _skill_material_type = value; }
    }
    /// <summary>
    /// effect_id is an integer only; this class holds no ConfEffect and looks nothing up by it.
    /// </summary>
    private int _effect_id = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="effect_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int effect_id
    {
      get { return _effect_id; }
      set { _effect_id = value; }
    }
    /// <summary>
    /// The two bools at tags 7 and 8 are stored independently of whether sta_seg is set, so a true
    /// flag with a null sta_seg is accepted.
    /// </summary>
    private bool _if_has_progress_bar_sta_seg = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="if_has_progress_bar_sta_seg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool if_has_progress_bar_sta_seg
    {
      get { return _if_has_progress_bar_sta_seg; }
      set { _if_has_progress_bar_sta_seg = value; }
    }
    private bool _look_at_target_sta_seg = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="look_at_target_sta_seg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool look_at_target_sta_seg
    {
      get { return _look_at_target_sta_seg; }
      set { _look_at_target_sta_seg = value; }
    }
    public override string ToString() {
      // Segments print through ConfSkillSegment.ToString, which nests their lists inside this
      // line. A null segment prints as an empty slot such as "pro_seg:,".
      return string.Format("[ConfSkillActions]{{id:{0}, sta_seg:{1}, pro_seg:{2}, end_seg:{3}, skill_material_type:{4}, effect_id:{5}, if_has_progress_bar_sta_seg:{6}, look_at_target_sta_seg:{7}}}", id, sta_seg, pro_seg, end_seg, skill_material_type, effect_id, if_has_progress_bar_sta_seg, look_at_target_sta_seg);
			}
  }
}
