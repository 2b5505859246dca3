/*
 * Protobuf-net record pairing an integer delay with an integer camera_id. The class only stores
 * the id and looks nothing up by it. ConfSkillSegment keeps a list of these in its cameras field.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfDelayCamera
  {
    public ConfDelayCamera() {}
    
    private int _delay = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int delay
    {
      get { return _delay; }
      set { _delay = value; }
    }
    private int _camera_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="camera_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int camera_id
    {
      get { return _camera_id; }
      set { _camera_id = value; }
    }
    public override string ToString() {
      // For example, delay 0 and camera_id 4 print "[ConfDelayCamera]{delay:0, camera_id:4}".
      return string.Format("[ConfDelayCamera]{{delay:{0}, camera_id:{1}}}", delay, camera_id);
			}
  }
}
