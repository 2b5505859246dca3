/*
 * Wraps a single int quest id under tag 1, so PBTask can keep lists of quest ids as lists of this
 * message.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBQuestID {
        private int _quest_id;

        public PBQuestID() {
        }

        [ProtoMember(1)]
        public int quest_id {
            get { return _quest_id; }
            set { _quest_id = value; }
        }


        override public string ToString() {
            return string.Format("[PBQuestID]{{quest_id:{0}}}", quest_id);
        }
    }
}
