/*
 * protobuf-net records for device tier tables. The root holds a CPU list and a GPU list under tags
 * 11 and 12. A CPU entry maps a cpu_name to a level and an adjust string. A GPU entry maps a
 * gpu_name to a quality, a flag for changing resolution, a maximum resolution and an adjust
 * string. Existing serialized data depends on the tag numbers, not on member names or order.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfHardWareConfig
	{


		/// <summary>
		/// Both lists are get-only and pre-created; protobuf-net adds the entries it reads, so an
		/// absent section leaves an empty list rather than null.
		/// </summary>
		private readonly List<ConfCPUHardWare> _CPUHardWare = new List<ConfCPUHardWare>();
		[ProtoMember(11)]
		public List<ConfCPUHardWare> CPUHardWare
		{
			get { return _CPUHardWare; }
		}

		private readonly List<ConfGPUHardWare> _GPUHardWare = new List<ConfGPUHardWare>();
		[ProtoMember(12)]
		public List<ConfGPUHardWare> GPUHardWare
		{
			get { return _GPUHardWare; }
		}

		public override string ToString()
		{
            return string.Format("[ConfHardWareConfig]{{CPUHardWare:{0}, GPUHardWare:{1}}}", list2string(CPUHardWare), list2string(GPUHardWare) );
		}

        /// <summary>
        /// Formats each entry through its ToString and wraps the joined text in brackets.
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
	public class ConfCPUHardWare
	{

		private string _cpu_name;
		[ProtoMember(1)]
		public string cpu_name {
			get { return _cpu_name; }
			set { _cpu_name = value; }
		}
		
		private int _level;
		[ProtoMember(2)]
		public int level {
			get { return _level; }
			set { _level = value; }
		}
		
		private string _adjust;
		[ProtoMember(3)]
		public string adjust {
			get { return _adjust; }
			set { _adjust = value; }
		}

        public override string ToString()
        {
            // Null name or adjust strings print as empty text.
            return string.Format("[ConfCPUHardWare]{{cpu_name:{0}, level:{1}, adjust:{2}}}", cpu_name, level, adjust);
        }
    }

	[ProtoContract()]
	public class ConfGPUHardWare
	{

		private string _gpu_name;
		[ProtoMember(1)]
		public string gpu_name {
			get { return _gpu_name; }
			set { _gpu_name = value; }
		}
		
		private int _quality;
		[ProtoMember(2)]
		public int quality {
			get { return _quality; }
			set { _quality = value; }
		}
		
		/// <summary>
		/// Stored next to max_resolution as a separate flag, so a max value can be present while
		/// the flag is false.
		/// </summary>
		private bool _change_resolution;
		[ProtoMember(3)]
		public bool change_resolution {
			get { return _change_resolution; }
			set { _change_resolution = value; }
		}
		
		private int _max_resolution;
		[ProtoMember(4)]
		public int max_resolution {
			get { return _max_resolution; }
			set { _max_resolution = value; }
		}
		
		private string _adjust;
		[ProtoMember(5)]
		public string adjust {
			get { return _adjust; }
			set { _adjust = value; }
		}

        public override string ToString()
        {
            // Bools print as True or False through string.Format.
            return string.Format("[ConfGPUHardWare]{{gpu_name:{0}, quality:{1}, change_resolution:{2}, max_resolution:{3}, adjust:{4}}}", gpu_name, quality, change_resolution, max_resolution, adjust);
        }
    }

}
