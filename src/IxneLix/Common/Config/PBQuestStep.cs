/*
 * Holds three ints, cost_amount, reward_point and action_id, under protobuf-net tags 1 to 3, with
 * no checks on sign or range. ToString prints them in that order, for example
 * [PBQuestStep]{cost_amount:10, reward_point:2, action_id:7}.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBQuestStep {
        private int _cost_amount;
        private int _reward_point;
        private int _action_id;

        public PBQuestStep() {
        }

        [ProtoMember(1)]
        public int cost_amount {
            get { return _cost_amount; }
            set { _cost_amount = value; }
        }

        [ProtoMember(2)]
        public int reward_point {
            get { return _reward_point; }
            set { _reward_point = value; }
        }

        [ProtoMember(3)]
        public int action_id {
            get { return _action_id; }
            set { _action_id = value; }
        }


        override public string ToString() {
            return string.Format("[PBQuestStep]{{cost_amount:{0}, reward_point:{1}, action_id:{2}}}", cost_amount, reward_point, action_id);
        }
    }
}
