/*
 * Holds the repeated ConfUIPanelInfo entries that ConfUIInfo.panel_list points to, in a get-only
 * list that exists from construction. ToString prints each panel's own ToString inside brackets.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfUIPanelInfoList
	{
		[ProtoMember(1)]
		public List<ConfUIPanelInfo> panel_info
		{
			get { return _panel_info; }
		}
		private List<ConfUIPanelInfo> _panel_info = new List<ConfUIPanelInfo>();


		public override string ToString()
		{
			return string.Format("[ConfUIPanelInfoList]{{panel_info:{0}}}",list2string(panel_info));
		}

		/// <summary>
		/// An empty list prints as "[]", and a null entry prints as nothing between its commas.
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
