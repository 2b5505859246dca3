/*
 * Forms the top of the configs tree, holding a list of PBKiteTargetConfigsRule and a list of
 * PBKiteTargetGoalGroup under tags 1 and 2. Both lists are created at construction and exposed
 * without setters, so serializers and callers fill them in place.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetConfigsRules {
        private List<PBKiteTargetConfigsRule> _configs_rules = new List<PBKiteTargetConfigsRule>();
        private List<PBKiteTargetGoalGroup> _goal_groups = new List<PBKiteTargetGoalGroup>();

        public PBKiteTargetConfigsRules() {
        }

        [ProtoMember(1)]
        public List<PBKiteTargetConfigsRule> configs_rules {
            get { return _configs_rules; }
        }

        [ProtoMember(2)]
        public List<PBKiteTargetGoalGroup> goal_groups {
            get { return _goal_groups; }
        }


        override public string ToString() {
            // Both lists go through list2string, so the output contains every rule, group, config
            // and chip id below this object.
            return string.Format("[PBKiteTargetConfigsRules]{{configs_rules:{0}, goal_groups:{1}}}", list2string(configs_rules), list2string(goal_groups));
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
