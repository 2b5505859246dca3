/*
 * Forms the top-level UI settings record: a frequency and two canvas numbers, plus three nested
 * contracts. These are a default ConfUIPanelInfo, the ConfUIPanelInfoList and the ConfUIFuncList.
 * Unlike the list holders, the nested members have setters and no initializer, so they stay null
 * until they are assigned or decoded.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfUIInfo
	{
		[ProtoMember(1)]
		public float inspection_frequency
		{
			get { return _inspection_frequency; }
			set { _inspection_frequency = value; }
		}
		/// <summary>
		/// Starts at 10 when the object is constructed. Decoding data that carries no field 1
		/// leaves that 10 in place.
		/// </summary>
		private float _inspection_frequency = 10;

		[ProtoMember(2)]
		public int canvas_count
		{
			get { return _canvas_count; }
			set { _canvas_count = value; }
		}
		private int _canvas_count;

		[ProtoMember(3)]
		public int canvas_depth
		{
			get { return _canvas_depth; }
			set { _canvas_depth = value; }
		}
		private int _canvas_depth;

		[ProtoMember(4)]
		public ConfUIPanelInfo default_data
		{
			get { return _default_data; }
			set { _default_data = value; }
		}
		private ConfUIPanelInfo _default_data;

		[ProtoMember(5)]
		public ConfUIPanelInfoList panel_list
		{
			get { return _panel_list; }
			set { _panel_list = value; }
		}
		private ConfUIPanelInfoList _panel_list;

		[ProtoMember(6)]
		public ConfUIFuncList func_list
		{
			get { return _func_list; }
			set { _func_list = value; }
		}
		private ConfUIFuncList _func_list;


		/// <summary>
		/// string.Format prints a null nested member as empty text, so an unset func_list prints as
		/// "func_list:}".
		/// </summary>
		public override string ToString()
		{
			return string.Format("[ConfUIInfo]{{inspection_frequency:{0}, canvas_count:{1}, canvas_depth:{2}, default_data:{3}, panel_list:{4}, func_list:{5}}}", inspection_frequency,canvas_count,canvas_depth,default_data,panel_list,func_list);
		}
	}
}
