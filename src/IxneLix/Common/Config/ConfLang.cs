/*
 * A single protobuf-net record that pairs a string id with its display text under tags 1 and 2.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{

	[ProtoContract()]
	public class ConfLang
	{
		
		private string _id;
		[ProtoMember(1)]
		public string id {
			get { return _id; }
			set { _id = value; }
		}
		
		private string _text;
		[ProtoMember(2)]
		public string text {
			get { return _text; }
			set { _text = value; }
		}

		public override string ToString()
		{
            // A null text value prints as empty.
            return string.Format("[ConfLang]{{id:{0}, text:{1}}}", id, text);
		}

	}

}
