/*
 * Protobuf-net record of a named point: an integer id, a name, an integer scence_id, a nested
 * Position, a float radius and a description. pos refers to a separate Position message, so it
 * starts as null and stays null when tag 4 is missing from the data; code that reads pos.x must
 * check for that first.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfScencePos
  {
    public ConfScencePos() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _name = default(string);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private int _scence_id = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="scence_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int scence_id
    {
      get { return _scence_id; }
      set { _scence_id = value; }
    }
    /// <summary>
    /// default(Position) is null because Position is a class, not a struct.
    /// </summary>
    private Position _pos = default(Position);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Position pos
    {
      get { return _pos; }
      set { _pos = value; }
    }
    /// <summary>
    /// radius is a float with no check that it is non-negative, and the class never uses it
    /// together with pos.
    /// </summary>
    private float _radius = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="radius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float radius
    {
      get { return _radius; }
      set { _radius = value; }
    }
    private string _desc = default(string);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    public override string ToString() {
      // A null pos prints as an empty slot, "pos:,", while a set one prints through
      // Position.ToString, for example "pos:[Position]{x:1, y:0, z:2}".
      return string.Format("[ConfScencePos]{{id:{0}, name:{1}, scence_id:{2}, pos:{3}, radius:{4}, desc:{5}}}", id, name, scence_id, pos, radius, desc);
			}
  }
}
