/*
 * Combines a list of PBKiteTargetGoal and a list of PBKiteTargetCell under tags 1 and 2. Its
 * ToString therefore renders goals, cells and each cell's configs in one line.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBKiteTargetRule {
        /// <summary>
        /// Both lists are created here and have no setters, so they are never null and are filled
        /// by adding items.
        /// </summary>
        private List<PBKiteTargetGoal> _goals = new List<PBKiteTargetGoal>();
        private List<PBKiteTargetCell> _cells = new List<PBKiteTargetCell>();

        public PBKiteTargetRule() {
        }

        [ProtoMember(1)]
        public List<PBKiteTargetGoal> goals {
            get { return _goals; }
        }

        [ProtoMember(2)]
        public List<PBKiteTargetCell> cells {
            get { return _cells; }
        }


        override public string ToString() {
            return string.Format("[PBKiteTargetRule]{{goals:{0}, cells:{1}}}", list2string(goals), list2string(cells));
        }

        /// <summary>
        /// With both lists empty, the result reads [PBKiteTargetRule]{goals:[], cells:[]}.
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
