/*
 * Holds task progress as a protobuf-net contract: the current milestone id and value, a list of
 * bool flags, and a list of PBTaskInfo entries. Unlike the other config types, both lists here
 * have public setters, so a caller can swap in a whole new list object as well as add to the
 * existing one.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBTaskProfile {
        private int _current_milestone_id;
        private int _current_value;
        /// <summary>
        /// Prints as, for example, [True, False]. Its index positions are not tied to any other
        /// field in this class.
        /// </summary>
        private List<bool> _reward_list = new List<bool>();
        private List<PBTaskInfo> _task_infor_list = new List<PBTaskInfo>();

        public PBTaskProfile() {
        }

        [ProtoMember(1)]
        public int current_milestone_id {
            get { return _current_milestone_id; }
            set { _current_milestone_id = value; }
        }

        [ProtoMember(2)]
        public int current_value {
            get { return _current_value; }
            set { _current_value = value; }
        }

        [ProtoMember(3)]
        public List<bool> reward_list {
            get { return _reward_list; }
            // Assigning replaces the list object, so references taken earlier from the getter keep
            // pointing at the old list.
            set { _reward_list = value; }
        }

        [ProtoMember(4)]
        public List<PBTaskInfo> task_infor_list {
            get { return _task_infor_list; }
            set { _task_infor_list = value; }
        }


        override public string ToString() {
            return string.Format("[PBTaskProfile]{{current_milestone_id:{0}, current_value:{1}, reward_list:{2}, task_infor_list:{3}}}", current_milestone_id, current_value, list2string(reward_list), list2string(task_infor_list));
        }

        /// <summary>
        /// Receives whichever list the properties currently hold, and each PBTaskInfo renders
        /// through its own ToString.
        /// </summary>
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
