/*
 * Pairs a list of PBKiteTargetConfigs groups with an unsigned weight under tags 1 and 2.
 * PBKiteTargetConfigsRules keeps a list of these rules alongside its goal groups.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetConfigsRule {
        private List<PBKiteTargetConfigs> _configs_list = new List<PBKiteTargetConfigs>();
        /// <summary>
        /// Unsigned, so it cannot be negative, and it is 0 when unset. How weights are combined is
        /// left to callers.
        /// </summary>
        private uint _weight;

        public PBKiteTargetConfigsRule() {
        }

        [ProtoMember(1)]
        public List<PBKiteTargetConfigs> configs_list {
            get { return _configs_list; }
        }

        [ProtoMember(2)]
        public uint weight {
            get { return _weight; }
            set { _weight = value; }
        }


        override public string ToString() {
            return string.Format("[PBKiteTargetConfigsRule]{{configs_list:{0}, weight:{1}}}", list2string(configs_list), weight);
        }

        /// <summary>
        /// Three levels of nesting appear in the output: this list, each group's configs list, and
        /// each config's chip_ids list. For example: [[PBKiteTargetConfigs]{configs:[...]}].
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
