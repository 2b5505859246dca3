/*
 * Protobuf-net record pairing an integer delay with an integer audio_id. The class only stores the
 * id and resolves nothing by it. ConfSkillSegment keeps a list of these in its audios field.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfDelayAudio
  {
    public ConfDelayAudio() {}
    
    private int _delay = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int delay
    {
      get { return _delay; }
      set { _delay = value; }
    }
    private int _audio_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="audio_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int audio_id
    {
      get { return _audio_id; }
      set { _audio_id = value; }
    }
    public override string ToString() {
      // For example, delay 150 and audio_id 7 print "[ConfDelayAudio]{delay:150, audio_id:7}".
      return string.Format("[ConfDelayAudio]{{delay:{0}, audio_id:{1}}}", delay, audio_id);
			}
  }
}
