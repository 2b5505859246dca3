/*
 * Protobuf-net record for one audio entry: an integer id, an integer delay, an audio name and an
 * integer play_times, with a ToString for logs. None of the setters validate, so a negative delay
 * or play_times is stored and serialized as given.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfAudio
  {
    public ConfAudio() {}
    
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
    private string _audio_name = default(string);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="audio_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string audio_name
    {
      get { return _audio_name; }
      set { _audio_name = value; }
    }
    /// <summary>
    /// When tag 4 is absent from the data being read, play_times keeps its initializer value 0, the
    /// same value an unset instance has.
    /// </summary>
    private int _play_times = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="play_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int play_times
    {
      get { return _play_times; }
      set { _play_times = value; }
    }
    public override string ToString() {
      // Prints the four fields in tag order. For example, with audio_name null and play_times 2,
      // the tail reads "audio_name:, play_times:2".
      return string.Format("[ConfAudio]{{id:{0}, delay:{1}, audio_name:{2}, play_times:{3}}}", id, delay, audio_name, play_times);
			}
  }
}
