/*
 * Protobuf-net record of three float coordinates, x, y and z, at tags 1 to 3. Each defaults to 0,
 * so a Position read with no tags is the origin. ConfScencePos holds one as pos.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class Position
  {
    public Position() {}
    
    private float _x = default(float);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float x
    {
      get { return _x; }
      set { _x = value; }
    }
    private float _y = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float y
    {
      get { return _y; }
      set { _y = value; }
    }
    private float _z = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="z", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float z
    {
      get { return _z; }
      set { _z = value; }
    }
    public override string ToString() {
      // For example, x 1.5, y 0 and z -2 print "[Position]{x:1.5, y:0, z:-2}". string.Format uses
      // the current culture here, so a comma may appear as the decimal separator.
      return string.Format("[Position]{{x:{0}, y:{1}, z:{2}}}", x, y, z);
			}
  }
}
