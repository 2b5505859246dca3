/*
 * Holds a protobuf-net contract record that pairs an id and an animation-state number with lists
 * of effect and audio numbers. ToString renders all four members for logs and passes each list
 * through list2string.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfSuitExpression
	{
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id;

		[ProtoMember(2)]
		public int anim_state_type
		{
			get { return _anim_state_type; }
			set { _anim_state_type = value; }
		}
		private int _anim_state_type;

		[ProtoMember(3)]
		public List<int> effects
		{
			get { return _effects; }
		}
		/// <summary>
		/// The list has no setter, so it is created here and is never null. protobuf-net adds
		/// decoded items to this same instance.
		/// </summary>
		private List<int> _effects = new List<int>();

		[ProtoMember(4)]
		public List<int> audios
		{
			get { return _audios; }
		}
		private List<int> _audios = new List<int>();


		public override string ToString()
		{
			return string.Format("[ConfSuitExpression]{{id:{0}, anim_state_type:{1}, effects:{2}, audios:{3}}}",id, anim_state_type, list2string(effects), list2string(audios));
		}

		/// <summary>
		/// Joins each element's string form with ", " inside brackets. A list of 3 and 7 gives "[3,
		/// 7]", and an empty list gives "[]".
		/// </summary>
		private string list2string(System.Collections.IList list)
		{
			int length = list.Count;
			string[] list_stringify = new string[length];
			for (int i = 0; i < length; i++)
			{
				list_stringify[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", list_stringify) + "]";
		}
	}
}
