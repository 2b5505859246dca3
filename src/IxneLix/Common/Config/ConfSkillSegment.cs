/*
 * Protobuf-net record of a segment: an integer total_time and four repeated lists of
 * ConfActionEffect, ConfDelayEffect, ConfDelayAudio and ConfDelayCamera. Each list is created by
 * its field initializer and exposed through a getter only, so it is not null after construction,
 * and callers add to or clear it in place. When reading, protobuf-net adds decoded items to that
 * existing list. ToString flattens each list through list2string.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfSkillSegment
  {
    public ConfSkillSegment() {}
    
    /// <summary>
    /// total_time is independent of the delays in the lists; nothing checks that an entry's delay
    /// falls within it.
    /// </summary>
    private int _total_time = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="total_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_time
    {
      get { return _total_time; }
      set { _total_time = value; }
    }
    /// <summary>
    /// Each list element is written as its own tagged nested message, and an empty list writes
    /// nothing, so it reads back as the empty list from the initializer.
    /// </summary>
    private global::System.Collections.Generic.List<ConfActionEffect> _actions = new global::System.Collections.Generic.List<ConfActionEffect>();
    [global::ProtoBuf.ProtoMember(2, Name="actions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ConfActionEffect> actions
    {
      get { return _actions; }
    }
    private global::System.Collections.Generic.List<ConfDelayEffect> _effects = new global::System.Collections.Generic.List<ConfDelayEffect>();
    [global::ProtoBuf.ProtoMember(3, Name="effects", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ConfDelayEffect> effects
    {
      get { return _effects; }
    }
    private global::System.Collections.Generic.List<ConfDelayAudio> _audios = new global::System.Collections.Generic.List<ConfDelayAudio>();
    [global::ProtoBuf.ProtoMember(4, Name="audios", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ConfDelayAudio> audios
    {
      get { return _audios; }
    }
    private global::System.Collections.Generic.List<ConfDelayCamera> _cameras = new global::System.Collections.Generic.List<ConfDelayCamera>();
    [global::ProtoBuf.ProtoMember(5, Name="cameras", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ConfDelayCamera> cameras
    {
      get { return _cameras; }
    }
    public override string ToString() {
      return string.Format("[ConfSkillSegment]{{total_time:{0}, actions:{1}, effects:{2}, audios:{3}, cameras:{4}}}", total_time, list2string(actions), list2string(effects), list2string(audios), list2string(cameras));
			}
    /// <summary>
    /// Taking the non-generic IList lets one helper serve all four element types.
    /// </summary>
    private string list2string(System.Collections.IList list) {
      int count = list.Count;
      string[] text = new string[count];
      for (int i = 0; i < count; i++) {
        // "{0}" calls each element's ToString and turns a null element into an empty string.
        text[i] = string.Format("{0}", list[i]);
      }
      // Joins the elements with ", " inside brackets: two items give "[a, b]", and an empty list
      // gives "[]".
      return "[" + string.Join(", ", text) + "]";
    }
  }
}
