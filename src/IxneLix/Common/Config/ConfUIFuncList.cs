/*
 * Wraps the protobuf-net repeated field of ConfUIFuncInfo entries in a get-only list that exists
 * from construction. ToString prints each entry through that entry's own ToString, which nests the
 * brackets.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfUIFuncList
	{
		[ProtoMember(1)]
		public List<ConfUIFuncInfo> func_info
		{
			get { return _func_info; }
		}
		private List<ConfUIFuncInfo> _func_info = new List<ConfUIFuncInfo>();


		public override string ToString()
		{
			return string.Format("[ConfUIFuncList]{{func_info:{0}}}", list2string(func_info));
		}

		/// <summary>
		/// Two entries print as "[[ConfUIFuncInfo]{...}, [ConfUIFuncInfo]{...}]".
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
