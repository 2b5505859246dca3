/*
 * protobuf-net records for a CPU table: a root with a resolution switch and a list of entries,
 * each holding a cpu type, a name and an integer value. The ProtoMember numbers identify fields on
 * the wire, so changing one stops existing data from reading into that member.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfCpuInfoConfig
	{
		

		private bool _ResolutionOpen;
		[ProtoMember(11)]
		public bool ResolutionOpen {
			get { return _ResolutionOpen; }
			set { _ResolutionOpen = value; }
		}

		/// <summary>
		/// The list has no setter; protobuf-net fills this pre-created list on deserialize, so it
		/// is never null and is empty when the data has no entries.
		/// </summary>
		private readonly List<ConfCpuInfo> _CpuInfo = new List<ConfCpuInfo>();
		[ProtoMember(12)]
		public List<ConfCpuInfo> CpuInfo
		{
			get { return _CpuInfo; }
		}

		public override string ToString()
		{
            return string.Format("[ConfCpuInfoConfig]{{ResolutionOpen:{0}, CpuInfo:{1}}}", ResolutionOpen, list2string(CpuInfo));
		}

        /// <summary>
        /// Formats each element with its own ToString, so two entries give "[a, b]" and an empty
        /// list gives "[]".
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
	public class ConfCpuInfo
	{

		private string _cpuType;
		[ProtoMember(1)]
		public string cpuType {
			get { return _cpuType; }
			set { _cpuType = value; }
		}
		
		private string _name;
		[ProtoMember(2)]
		public string name {
			get { return _name; }
			set { _name = value; }
		}
		
		private int _value;
		[ProtoMember(3)]
		public int value {
			get { return _value; }
			set { _value = value; }
		}

        public override string ToString()
        {
            return string.Format("[ConfCpuInfo]{{cpuType:{0}, name:{1}, value:{2}}}", cpuType, name, value);
        }
    }

}
