/*
 * Protobuf-net record pairing an integer delay with an integer effect_id. The class only stores
 * the id and looks nothing up by it. ConfSkillSegment keeps a list of these in its effects field.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfDelayEffect
  {
    public ConfDelayEffect() {}
    
    private int _delay = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int delay
    {
      get { return _delay; }
      set { _delay = value; }
    }
    private int _effect_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="effect_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int effect_id
    {
      get { return _effect_id; }
      set { _effect_id = value; }
    }
    public override string ToString() {
      // For example, delay 300 and effect_id 12 print "[ConfDelayEffect]{delay:300,
      // effect_id:12}".
      return string.Format("[ConfDelayEffect]{{delay:{0}, effect_id:{1}}}", delay, effect_id);
			}
  }
}
