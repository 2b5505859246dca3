/*
 * Protobuf-net record of a story: an integer id and a list of ConfStoryAction items at tag 11,
 * with tags 2 to 10 unused. The list is created by its initializer and exposed only by reference,
 * so it is filled in place rather than replaced.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfStory
  {
    public ConfStory() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::System.Collections.Generic.List<ConfStoryAction> _actions = new global::System.Collections.Generic.List<ConfStoryAction>();
    [global::ProtoBuf.ProtoMember(11, Name="actions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ConfStoryAction> actions
    {
      get { return _actions; }
    }
    public override string ToString() {
      // Each action prints through ConfStoryAction.ToString, so the whole story fits on one line.
      return string.Format("[ConfStory]{{id:{0}, actions:{1}}}", id, list2string(actions));
			}
    /// <summary>
    /// Uses the same bracketed ", " join as ConfSkillSegment: an empty story prints "actions:[]".
    /// </summary>
    private string list2string(System.Collections.IList list) {
      int count = list.Count;
      string[] text = new string[count];
      for (int i = 0; i < count; i++) {
        text[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", text) + "]";
    }
  }
}
