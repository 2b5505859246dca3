/*
 * A protobuf-net record holding four preset tiers, high, medium, low and very low, under tags 1 to
 * 4. Each tier is a nested ConfQualityInfo message and stays null when the data lacks it.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfQualityInfoConfig
	{

		private ConfQualityInfo _HighQualityInfo;
		[ProtoMember(1)]
		public ConfQualityInfo HighQualityInfo {
			get { return _HighQualityInfo; }
			set { _HighQualityInfo = value; }
		}
		
		private ConfQualityInfo _MediumQualityInfo;
		[ProtoMember(2)]
		public ConfQualityInfo MediumQualityInfo {
			get { return _MediumQualityInfo; }
			set { _MediumQualityInfo = value; }
		}
		
		private ConfQualityInfo _LowQualityInfo;
		[ProtoMember(3)]
		public ConfQualityInfo LowQualityInfo {
			get { return _LowQualityInfo; }
			set { _LowQualityInfo = value; }
		}
		
		private ConfQualityInfo _VeryLowQualityInfo;
		[ProtoMember(4)]
		public ConfQualityInfo VeryLowQualityInfo {
			get { return _VeryLowQualityInfo; }
			set { _VeryLowQualityInfo = value; }
		}

        public override string ToString()
        {
            // Each tier prints through ConfQualityInfo's own ToString, and a null tier prints as
            // empty text.
            return string.Format("[ConfQualityInfoConfig]{{HighQualityInfo:{0}, MediumQualityInfo:{1}, LowQualityInfo:{2}, VeryLowQualityInfo:{3}}}", HighQualityInfo, MediumQualityInfo, LowQualityInfo, VeryLowQualityInfo	);
        }
    }

}
