/*
 * Protobuf-net record carrying only a cinema name as tag 1. ConfStoryAction holds one in its
 * cinema field, and ToString prints the name, or nothing when it is null.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfCinemaAction
  {
    public ConfCinemaAction() {}
    
    private string _cinema_name = default(string);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="cinema_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string cinema_name
    {
      get { return _cinema_name; }
      set { _cinema_name = value; }
    }
    public override string ToString() {
      return string.Format("[ConfCinemaAction]{{cinema_name:{0}}}", cinema_name);
			}
  }
}
