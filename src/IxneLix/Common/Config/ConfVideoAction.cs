/*
 * Protobuf-net record carrying only a video name as tag 1. ConfStoryAction holds one in its video
 * field, and ToString prints a null name as nothing.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfVideoAction
  {
    public ConfVideoAction() {}
    
    private string _video_name = default(string);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="video_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string video_name
    {
      get { return _video_name; }
      set { _video_name = value; }
    }
    public override string ToString() {
      return string.Format("[ConfVideoAction]{{video_name:{0}}}", video_name);
			}
  }
}
