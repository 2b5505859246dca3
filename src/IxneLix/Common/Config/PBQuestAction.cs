/*
 * Holds an id, a list of step ids kept as strings, and two int counters, cur_step and count_step,
 * serialized by protobuf-net under tags 1 to 4. Nothing here keeps cur_step within count_step or
 * ties count_step to the list length, so the fields are stored exactly as set.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBQuestAction {
        private int _id;
        /// <summary>
        /// The step ids are strings, unlike the int ids used elsewhere, so they print unquoted. For
        /// example, ids "3" and "5" print as [3, 5].
        /// </summary>
        private List<string> _action_stepids = new List<string>();
        private int _cur_step;
        private int _count_step;

        public PBQuestAction() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public List<string> action_stepids {
            get { return _action_stepids; }
        }

        [ProtoMember(3)]
        public int cur_step {
            get { return _cur_step; }
            set { _cur_step = value; }
        }

        [ProtoMember(4)]
        public int count_step {
            get { return _count_step; }
            set { _count_step = value; }
        }


        override public string ToString() {
            return string.Format("[PBQuestAction]{{id:{0}, action_stepids:{1}, cur_step:{2}, count_step:{3}}}", id, list2string(action_stepids), cur_step, count_step);
        }

        /// <summary>
        /// A null string in the list prints as an empty slot, for example [3, , 5].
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
