/*
 * protobuf-net records for message codes. Each numeric id has a default output string and a list
 * of MsgPos entries. Each entry gives a type, output text, a position id, a show time and an
 * EGameTipState. Tags 1 to 5 decide which wire field fills which member.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfMsgCode
	{

		private int _id;
		[ProtoMember(1)]
		public int id {
			get { return _id; }
			set { _id = value; }
		}
		
		private string _default_oupput;
		[ProtoMember(2)]
		public string default_oupput {
			get { return _default_oupput; }
			set { _default_oupput = value; }
		}

		/// <summary>
		/// Get-only and pre-created, so a code with no positions has an empty list and never null.
		/// </summary>
		private readonly List<MsgPos> _pos = new List<MsgPos>();
		[ProtoMember(3)]
		public List<MsgPos> pos
		{
			get { return _pos; }
		}

		public override string ToString()
		{
            return string.Format("[ConfMsgCode]{{id:{0}, default_oupput:{1}, pos:{2}}}", id, default_oupput, list2string(pos) );
		}

        /// <summary>
        /// Builds "[...]" from each MsgPos ToString; an empty list gives "[]".
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for(int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", arr) + "]";
        }

    }


	[ProtoContract()]
	public class MsgPos
	{

		private int _type;
		[ProtoMember(1)]
		public int type {
			get { return _type; }
			set { _type = value; }
		}
		
		private string _output;
		[ProtoMember(2)]
		public string output {
			get { return _output; }
			set { _output = value; }
		}
		
		private int _pos_id;
		[ProtoMember(3)]
		public int pos_id {
			get { return _pos_id; }
			set { _pos_id = value; }
		}
		
		private float _show_time;
		[ProtoMember(4)]
		public float show_time {
			get { return _show_time; }
			set { _show_time = value; }
		}
		
		/// <summary>
		/// protobuf-net writes the enum as its underlying integer, so renumbering EGameTipState
		/// changes how stored data reads.
		/// </summary>
		private EGameTipState _tipstate;
		[ProtoMember(5)]
		public EGameTipState tipstate {
			get { return _tipstate; }
			set { _tipstate = value; }
		}

		public override string ToString()
		{
            // tipstate prints by enum name, and show_time prints in the current culture's float
            // format.
            return string.Format("[MsgPos]{{type:{0}, output:{1}, pos_id:{2}, show_time:{3}, tipstate:{4}}}", type, output, pos_id, show_time, tipstate);
		}

	}

}
