/*
 * Describes one UI panel for protobuf-net by its name, its function-type and canvas-type numbers,
 * three flags and a delete time. ConfUIInfo holds one of these as default_data, and
 * ConfUIPanelInfoList holds many. ToString prints the seven members in field-number order.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfUIPanelInfo
	{
		[ProtoMember(1)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private string _name;

		[ProtoMember(2)]
		public int func_type
		{
			get { return _func_type; }
			set { _func_type = value; }
		}
		private int _func_type;

		[ProtoMember(3)]
		public int canvas_type
		{
			get { return _canvas_type; }
			set { _canvas_type = value; }
		}
		private int _canvas_type;

		[ProtoMember(4)]
		public bool auto_remove
		{
			get { return _auto_remove; }
			set { _auto_remove = value; }
		}
		private bool _auto_remove;

		[ProtoMember(5)]
		public bool use_loading
		{
			get { return _use_loading; }
			set { _use_loading = value; }
		}
		private bool _use_loading;

		[ProtoMember(6)]
		public float delete_time
		{
			get { return _delete_time; }
			set { _delete_time = value; }
		}
		/// <summary>
		/// Starts at 10 on construction, while the other members start at their type's zero value
		/// or null. Data without field 6 keeps the 10.
		/// </summary>
		private float _delete_time = 10;

		[ProtoMember(7)]
		public bool is_mask
		{
			get { return _is_mask; }
			set { _is_mask = value; }
		}
		private bool _is_mask;


		public override string ToString()
		{
			return string.Format("[ConfUIPanelInfo]{{name:{0}, func_type:{1}, canvas_type:{2}, auto_remove:{3}, use_loading:{4}, delete_time:{5}, is_mask:{6}}}",name,func_type, canvas_type, auto_remove, use_loading, delete_time, is_mask);
		}
	}
}
