/*
 * Wraps a list of PBKiteTargetConfig under tag 1 as its own protobuf-net message, so
 * PBKiteTargetConfigsRule can hold a list of these groups, each of which is a list of configs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetConfigs {
        private List<PBKiteTargetConfig> _configs = new List<PBKiteTargetConfig>();

        public PBKiteTargetConfigs() {
        }

        [ProtoMember(1)]
        public List<PBKiteTargetConfig> configs {
            get { return _configs; }
        }


        override public string ToString() {
            return string.Format("[PBKiteTargetConfigs]{{configs:{0}}}", list2string(configs));
        }

        /// <summary>
        /// Prints "[]" for an empty wrapper. Otherwise it prints each config's full text, separated
        /// by a comma and a space.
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
