/*
 * Protobuf-net record pairing an integer delay with an integer type and a free-form parameter
 * string. Nothing in the class reads or parses para_string, so its format is set only by whatever
 * writes and consumes it.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfCamera
  {
    public ConfCamera() {}
    
    private int _delay = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int delay
    {
      get { return _delay; }
      set { _delay = value; }
    }
    /// <summary>
    /// type is a plain int with no enum behind it, so any value, including ones with no meaning to
    /// a consumer, round-trips unchecked.
    /// </summary>
    private int _type = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _para_string = default(string);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="para_string", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string para_string
    {
      get { return _para_string; }
      set { _para_string = value; }
    }
    public override string ToString() {
      // Prints in tag order, delay first. Note that delay is tag 1 here, unlike in
      // ConfActionEffect and ConfAudio where it is tag 2.
      return string.Format("[ConfCamera]{{delay:{0}, type:{1}, para_string:{2}}}", delay, type, para_string);
			}
  }
}
