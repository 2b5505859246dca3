/*
 * Protobuf-net record for one story step: a type value from the nested EStoryType enum plus
 * optional ConfCinemaAction and ConfVideoAction payloads at tags 11 and 12. The setters are
 * independent, so type, cinema and video can disagree, and any check that the payload matches the
 * type must happen where the step is read.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfStoryAction
  {
		/// <summary>
		/// The ProtoEnum values are the numbers written to the wire. Unknown = 0 is also the
		/// default, so a step read without tag 1 has type Unknown.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public enum EStoryType {
			
			[global::ProtoBuf.ProtoEnum(Name="Unknown", Value=0)]
			Unknown = 0,
			
			[global::ProtoBuf.ProtoEnum(Name="Cinema", Value=1)]
			Cinema = 1,
			
			[global::ProtoBuf.ProtoEnum(Name="Video", Value=2)]
			Video = 2
		}
	
    public ConfStoryAction() {}
    
    private ConfStoryAction.EStoryType _type = default(ConfStoryAction.EStoryType);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ConfStoryAction.EStoryType type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Both payloads start as null, and the class allows both to be set, or neither.
    /// </summary>
    private ConfCinemaAction _cinema = null;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name="cinema", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ConfCinemaAction cinema
    {
      get { return _cinema; }
      set { _cinema = value; }
    }
    private ConfVideoAction _video = null;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name="video", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ConfVideoAction video
    {
      get { return _video; }
      set { _video = value; }
    }
    public override string ToString() {
      // The enum prints by member name, for example "type:Cinema", and a null payload prints as an
      // empty slot.
      return string.Format("[ConfStoryAction]{{type:{0}, cinema:{1}, video:{2}}}", type, cinema, video);
			}
  }
}
