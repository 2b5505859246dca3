/*
 * Holds one task definition as a protobuf-net contract. It includes name and description text,
 * lists of prerequisite and activated quest ids as PBQuestID messages, milestone fields, a list of
 * int task ids, a currency cost, an action id, a list of PBMTReward entries and an icon name. All
 * five lists are created at construction and exposed without setters, so they are filled in place.
 * ToString prints every field, rendering lists through list2string and nested messages through
 * their own ToString.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBTask {
        private int _id;
        private string _quest_name;
        private string _quest_desc;
        /// <summary>
        /// Each prerequisite is wrapped in PBQuestID, so a quest id of 5 prints as
        /// [PBQuestID]{quest_id:5} inside the list.
        /// </summary>
        private List<PBQuestID> _pre_quest_id = new List<PBQuestID>();
        private int _milestone_id;
        private int _milestone_percent;
        /// <summary>
        /// These are plain ints, unlike the wrapped quest ids, so they print bare, for example [1,
        /// 2].
        /// </summary>
        private List<int> _m_list_tasks = new List<int>();
        private ECurrencyType _cost_type;
        /// <summary>
        /// A signed int paired with cost_type. Nothing here rejects zero or negative counts.
        /// </summary>
        private int _cost_count;
        private int _action_id;
        private List<PBQuestID> _active_quest_id = new List<PBQuestID>();
        private List<PBMTReward> _complete_reward = new List<PBMTReward>();
        private string _task_icon;

        public PBTask() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public string quest_name {
            get { return _quest_name; }
            set { _quest_name = value; }
        }

        [ProtoMember(3)]
        public string quest_desc {
            get { return _quest_desc; }
            set { _quest_desc = value; }
        }

        [ProtoMember(4)]
        public List<PBQuestID> pre_quest_id {
            get { return _pre_quest_id; }
        }

        [ProtoMember(5)]
        public int milestone_id {
            get { return _milestone_id; }
            set { _milestone_id = value; }
        }

        [ProtoMember(6)]
        public int milestone_percent {
            get { return _milestone_percent; }
            set { _milestone_percent = value; }
        }

        /// <summary>
        /// Tag 14 is declared between tags 6 and 7. protobuf-net matches fields by tag rather than
        /// by declaration order, so moving this property changes nothing in the encoded data, while
        /// changing the number 14 would.
        /// </summary>
        [ProtoMember(14)]
        public List<int> m_list_tasks {
            get { return _m_list_tasks; }
        }

        [ProtoMember(7)]
        public ECurrencyType cost_type {
            get { return _cost_type; }
            set { _cost_type = value; }
        }

        [ProtoMember(8)]
        public int cost_count {
            get { return _cost_count; }
            set { _cost_count = value; }
        }

        [ProtoMember(9)]
        public int action_id {
            get { return _action_id; }
            set { _action_id = value; }
        }

        [ProtoMember(10)]
        public List<PBQuestID> active_quest_id {
            get { return _active_quest_id; }
        }

        [ProtoMember(11)]
        public List<PBMTReward> complete_reward {
            get { return _complete_reward; }
        }

        /// <summary>
        /// Tag 12 is not used. The tags present here are 1 to 11, 13 and 14.
        /// </summary>
        [ProtoMember(13)]
        public string task_icon {
            get { return _task_icon; }
            set { _task_icon = value; }
        }


        override public string ToString() {
            // Fields print in declaration order, so m_list_tasks appears seventh even though its
            // tag is 14.
            return string.Format("[PBTask]{{id:{0}, quest_name:{1}, quest_desc:{2}, pre_quest_id:{3}, milestone_id:{4}, milestone_percent:{5}, m_list_tasks:{6}, cost_type:{7}, cost_count:{8}, action_id:{9}, active_quest_id:{10}, complete_reward:{11}, task_icon:{12}}}", id, quest_name, quest_desc, list2string(pre_quest_id), milestone_id, milestone_percent, list2string(m_list_tasks), cost_type, cost_count, action_id, list2string(active_quest_id), list2string(complete_reward), task_icon);
        }

        private string list2string(System.Collections.IList list) {
            int count = list.Count;
            string[] parts = new string[count];

            for (int i = 0; i < count; i++) {
                parts[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", parts) + "]";
        }
    }
}
