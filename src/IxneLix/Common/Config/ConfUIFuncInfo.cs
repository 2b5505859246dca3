/*
 * Describes one UI function entry for protobuf-net: a function-type number, an unexclusion flag, a
 * list of int exclusions and two string lists, accompanying and close_accompanying. The three
 * lists are get-only and created with the object, so decoding adds to them rather than replacing
 * them. ToString prints every member and sends the lists through list2string.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfUIFuncInfo
	{
		[ProtoMember(1)]
		public int func_type
		{
			get { return _func_type; }
			set { _func_type = value; }
		}
		private int _func_type;

		[ProtoMember(2)]
		public List<string> accompanying
		{
			get { return _accompanying; }
		}
		private List<string> _accompanying = new List<string>();

		[ProtoMember(3)]
		public bool unexclusion
		{
			get { return _unexclusion; }
			set { _unexclusion = value; }
		}
		private bool _unexclusion;

		[ProtoMember(4)]
		public List<int> exclusion
		{
			get { return _exclusion; }
		}
		private List<int> _exclusion = new List<int>();

		[ProtoMember(5)]
		public List<string> close_accompanying
		{
			get { return _close_accompanying; }
		}
		private List<string> _close_accompanying = new List<string>();


		public override string ToString()
		{
			return string.Format("[ConfUIFuncInfo]{{func_type:{0}, accompanying:{1}, unexclusion:{2}, exclusion:{3}, close_accompanying:{4}}}",func_type, list2string(accompanying), unexclusion, list2string(exclusion), list2string(close_accompanying));
		}

		/// <summary>
		/// string.Format turns a null element into empty text, so a list holding "a" and null
		/// prints as "[a, ]".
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
