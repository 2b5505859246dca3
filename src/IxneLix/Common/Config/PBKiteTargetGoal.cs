/*
 * Holds an unsigned priority and a list of unsigned chip ids as a protobuf-net contract.
 * PBKiteTargetRule keeps a list of these goals next to its cells.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetGoal {
        private uint _priority;
        /// <summary>
        /// Filled in place through the chip_ids getter. Duplicates and order are kept as added,
        /// since nothing here checks them.
        /// </summary>
        private List<uint> _chip_ids = new List<uint>();

        public PBKiteTargetGoal() {
        }

        [ProtoMember(1)]
        public uint priority {
            get { return _priority; }
            set { _priority = value; }
        }

        [ProtoMember(2)]
        public List<uint> chip_ids {
            get { return _chip_ids; }
        }


        override public string ToString() {
            // With priority 2 and chips 4 and 9, this prints [PBKiteTargetGoal]{priority:2,
            // chip_ids:[4, 9]}.
            return string.Format("[PBKiteTargetGoal]{{priority:{0}, chip_ids:{1}}}", priority, list2string(chip_ids));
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
