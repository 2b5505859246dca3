/*
 * Groups PBKiteTargetConfig entries under one EKiteTargetCellType as a protobuf-net contract, and
 * PBKiteTargetRule keeps a list of these cells.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetCell {
        private EKiteTargetCellType _cell_type;
        /// <summary>
        /// The list has no setter and is created at construction, so entries are appended rather
        /// than replaced, and it starts empty rather than null.
        /// </summary>
        private List<PBKiteTargetConfig> _configs = new List<PBKiteTargetConfig>();

        public PBKiteTargetCell() {
        }

        [ProtoMember(1)]
        public EKiteTargetCellType cell_type {
            get { return _cell_type; }
            set { _cell_type = value; }
        }

        [ProtoMember(2)]
        public List<PBKiteTargetConfig> configs {
            get { return _configs; }
        }


        override public string ToString() {
            return string.Format("[PBKiteTargetCell]{{cell_type:{0}, configs:{1}}}", cell_type, list2string(configs));
        }

        /// <summary>
        /// Each config is rendered through its own ToString, which nests its own chip id list, so
        /// the output grows with every level. An empty list prints "[]".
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
