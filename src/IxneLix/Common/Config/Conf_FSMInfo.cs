/*
 * protobuf-net records for an animation state machine: an id with a list of states. Each state
 * maps a state_type number to a normal animation name and a mounted animation name, plus a
 * cross-fade time. The wire tags decide which serialized field fills each member.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfFSMInfo
	{

		private int _id;
		[ProtoMember(1)]
		public int id {
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Get-only and pre-created, so deserialization adds into it and callers never see null.
		/// </summary>
		private readonly List<ConfFSMStateInfo> _stateList = new List<ConfFSMStateInfo>();
		[ProtoMember(2)]
		public List<ConfFSMStateInfo> stateList
		{
			get { return _stateList; }
		}

		public override string ToString()
		{
            return string.Format("[ConfFSMInfo]{{id:{0}, stateList:{1}}}", id, list2string(stateList));
		}

        /// <summary>
        /// Formats each state with ConfFSMStateInfo.ToString and joins the results inside brackets.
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
	public class ConfFSMStateInfo
	{

		private int _state_type;
		[ProtoMember(1)]
		public int state_type {
			get { return _state_type; }
			set { _state_type = value; }
		}
		
		private string _animation;
		[ProtoMember(2)]
		public string animation {
			get { return _animation; }
			set { _animation = value; }
		}
		
		/// <summary>
		/// Kept as its own string so a mounted state can play a different clip from the one in
		/// animation.
		/// </summary>
		private string _mount_animation;
		[ProtoMember(3)]
		public string mount_animation {
			get { return _mount_animation; }
			set { _mount_animation = value; }
		}
		
		private int _crossFadeTime;
		[ProtoMember(4)]
		public int crossFadeTime {
			get { return _crossFadeTime; }
			set { _crossFadeTime = value; }
		}

        public override string ToString()
        {
            // Null animation names print as empty text.
            return string.Format("[ConfFSMStateInfo]{{state_type:{0}, animation:{1}, mount_animation:{2}, crossFadeTime:{3}}}", state_type, animation, mount_animation, crossFadeTime	);
        }
    }

}
