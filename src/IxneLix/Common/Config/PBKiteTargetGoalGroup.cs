/*
 * Holds a list of unsigned chip ids with an unsigned weight under tags 1 and 2.
 * PBKiteTargetConfigsRules keeps a list of these groups.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetGoalGroup {
        /// <summary>
        /// Filled in place through the chip_ids getter, which has no setter. Order and duplicates
        /// are kept as added.
        /// </summary>
        private List<uint> _chip_ids = new List<uint>();
        private uint _weight;

        public PBKiteTargetGoalGroup() {
        }

        [ProtoMember(1)]
        public List<uint> chip_ids {
            get { return _chip_ids; }
        }

        [ProtoMember(2)]
        public uint weight {
            get { return _weight; }
            set { _weight = value; }
        }


        override public string ToString() {
            // Chips 1 and 2 with weight 5 print as [PBKiteTargetGoalGroup]{chip_ids:[1, 2],
            // weight:5}.
            return string.Format("[PBKiteTargetGoalGroup]{{chip_ids:{0}, weight:{1}}}", list2string(chip_ids), weight);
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
