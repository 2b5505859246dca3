/*
 * Holds one protobuf-net record of three tagged fields: an integer id, an integer delay and an
 * action name. ToString prints them in tag order. The setters accept any value, so zero, negative
 * or null values pass through unchanged.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfActionEffect
  {
    public ConfActionEffect() {}
    
    private int _id = default(int);
    /// <summary>
    /// Tag 1 is what appears on the wire, not the property name. Changing a tag number makes
    /// previously written data load into a different field or be skipped.
    /// </summary>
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
    private string _action_name = default(string);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="action_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string action_name
    {
      get { return _action_name; }
      set { _action_name = value; }
    }
    public override string ToString() {
      // Doubled braces print as literal braces. For example, id 3, delay 200 and action_name "run"
      // give "[ConfActionEffect]{id:3, delay:200, action_name:run}", and a null name prints as
      // nothing after the colon.
      return string.Format("[ConfActionEffect]{{id:{0}, delay:{1}, action_name:{2}}}", id, delay, action_name);
			}
  }
}
