/*
 * Pairs an int id with a list of PBBuildingAppearance entries as a protobuf-net contract under
 * tags 1 and 2, and ToString prints both, rendering each appearance through its own ToString.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBAppearanceConfig {
        private int _id;
        /// <summary>
        /// The list is created up front and has no setter, so deserialization and callers add to
        /// this instance rather than replacing it.
        /// </summary>
        private List<PBBuildingAppearance> _appearances = new List<PBBuildingAppearance>();

        public PBAppearanceConfig() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public List<PBBuildingAppearance> appearances {
            get { return _appearances; }
        }


        override public string ToString() {
            return string.Format("[PBAppearanceConfig]{{id:{0}, appearances:{1}}}", id, list2string(appearances));
        }

        /// <summary>
        /// For an empty list this returns "[]". A list of one appearance gives that appearance's
        /// text inside square brackets.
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
