/*
 * Describes one target configuration as a protobuf-net contract: a type, a list of unsigned chip
 * ids, a relation, a no_goal flag, a priority and a distance. PBKiteTargetCell and
 * PBKiteTargetConfigs both hold lists of it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetConfig {
        private EKiteTargetType _type;
        private bool _no_goal;
        /// <summary>
        /// A uint, so it cannot be negative, and it defaults to 0.
        /// </summary>
        private uint _priority;
        /// <summary>
        /// Unlike priority, this is a signed int, so negative values are representable.
        /// </summary>
        private int _distance;
        private List<uint> _chip_ids = new List<uint>();
        /// <summary>
        /// Initialized to KR_AND. A new instance reports KR_AND, and so does one read from input
        /// that lacks tag 3, because the field keeps its initializer.
        /// </summary>
        private EKiteTargetRelation _relation = EKiteTargetRelation.KR_AND;

        public PBKiteTargetConfig() {
        }

        [ProtoMember(1)]
        public EKiteTargetType type {
            get { return _type; }
            set { _type = value; }
        }

        [ProtoMember(2)]
        public List<uint> chip_ids {
            get { return _chip_ids; }
        }

        [ProtoMember(3)]
        public EKiteTargetRelation relation {
            get { return _relation; }
            set { _relation = value; }
        }

        [ProtoMember(4)]
        public bool no_goal {
            get { return _no_goal; }
            set { _no_goal = value; }
        }

        [ProtoMember(5)]
        public uint priority {
            get { return _priority; }
            set { _priority = value; }
        }

        [ProtoMember(6)]
        public int distance {
            get { return _distance; }
            set { _distance = value; }
        }


        override public string ToString() {
            // Chip ids 3 and 7 print as "chip_ids:[3, 7]". The other fields print directly, with
            // the enums shown by name.
            return string.Format("[PBKiteTargetConfig]{{type:{0}, chip_ids:{1}, relation:{2}, no_goal:{3}, priority:{4}, distance:{5}}}", type, list2string(chip_ids), relation, no_goal, priority, distance);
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
