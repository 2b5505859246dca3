/*
 * Pairs an int percent with an int reward_id under protobuf-net tags 1 and 2, and nothing here
 * limits percent to 0–100. PBTask keeps a list of these as complete_reward.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBMTReward {
        private int _percent;
        private int _reward_id;

        public PBMTReward() {
        }

        [ProtoMember(1)]
        public int percent {
            get { return _percent; }
            set { _percent = value; }
        }

        [ProtoMember(2)]
        public int reward_id {
            get { return _reward_id; }
            set { _reward_id = value; }
        }


        override public string ToString() {
            return string.Format("[PBMTReward]{{percent:{0}, reward_id:{1}}}", percent, reward_id);
        }
    }
}
