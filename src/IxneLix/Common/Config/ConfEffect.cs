/*
 * Protobuf-net record describing one effect entry with twelve tagged fields: an integer id and
 * delay, an effect name, integer codes named repeat_mode, last_time, fx_type, stick_mode and
 * stick_bone, three float offsets and a float delete_delay. ToString prints all of them in tag
 * order. None of the setters validate or clamp, so codes outside any expected set are stored and
 * serialized as given, and a reader must handle such values itself.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfEffect
  {
    public ConfEffect() {}
    
    /// <summary>
    /// id and delay occupy tags 1 and 2, the same numbers ConfActionEffect and ConfAudio use for
    /// their id and delay.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _delay = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int delay
    {
      get { return _delay; }
      set { _delay = value; }
    }
    private string _effect_name = default(string);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="effect_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string effect_name
    {
      get { return _effect_name; }
      set { _effect_name = value; }
    }
    /// <summary>
    /// repeat_mode, fx_type, stick_mode and stick_bone are raw ints. The class defines no enum for
    /// them and gives their values no meaning.
    /// </summary>
    private int _repeat_mode = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="repeat_mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int repeat_mode
    {
      get { return _repeat_mode; }
      set { _repeat_mode = value; }
    }
    /// <summary>
    /// last_time is an int, while delete_delay below is a float, so only delete_delay can carry a
    /// fractional value such as 0.5.
    /// </summary>
    private int _last_time = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="last_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int last_time
    {
      get { return _last_time; }
      set { _last_time = value; }
    }
    private int _fx_type = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="fx_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fx_type
    {
      get { return _fx_type; }
      set { _fx_type = value; }
    }
    private int _stick_mode = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="stick_mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stick_mode
    {
      get { return _stick_mode; }
      set { _stick_mode = value; }
    }
    private int _stick_bone = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="stick_bone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stick_bone
    {
      get { return _stick_bone; }
      set { _stick_bone = value; }
    }
    /// <summary>
    /// The three offsets each default to 0, so an entry written without tags 9 to 11 reads back
    /// with zero offset on every axis.
    /// </summary>
    private float _offset_x = default(float);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="offset_x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float offset_x
    {
      get { return _offset_x; }
      set { _offset_x = value; }
    }
    private float _offset_y = default(float);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name="offset_y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float offset_y
    {
      get { return _offset_y; }
      set { _offset_y = value; }
    }
    private float _offset_z = default(float);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name="offset_z", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float offset_z
    {
      get { return _offset_z; }
      set { _offset_z = value; }
    }
    /// <summary>
    /// delete_delay is independent of delay and last_time; nothing here orders or compares them.
    /// </summary>
    private float _delete_delay = default(float);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name="delete_delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float delete_delay
    {
      get { return _delete_delay; }
      set { _delete_delay = value; }
    }
    public override string ToString() {
      // Twelve placeholders, {0} to {11}, match twelve arguments in tag order. A field added
      // without extending both is silently left out of the output, and a placeholder with no
      // matching argument makes string.Format throw a FormatException.
      return string.Format("[ConfEffect]{{id:{0}, delay:{1}, effect_name:{2}, repeat_mode:{3}, last_time:{4}, fx_type:{5}, stick_mode:{6}, stick_bone:{7}, offset_x:{8}, offset_y:{9}, offset_z:{10}, delete_delay:{11}}}", id, delay, effect_name, repeat_mode, last_time, fx_type, stick_mode, stick_bone, offset_x, offset_y, offset_z, delete_delay);
			}
  }
}
