/*
 * Describes one tutorial as a protobuf-net contract (an id, a folder, a repeat flag and an ordered
 * list of PBTutorialSteps), and its ToString prints the whole tree by formatting every step with
 * the step's own ToString.
 */
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorial {
        /// <summary>
        /// Created here because steps has no setter: protobuf-net adds decoded steps to the list
        /// the getter returns, so this list must exist before any read.
        /// </summary>
        private List<PBTutorialSteps> _steps = new List<PBTutorialSteps>();

        [global::ProtoBuf.ProtoMember(1)]
        public string id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public string folder{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(3)]
        public bool repeat{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public List<PBTutorialSteps> steps{
            get {
                return _steps;
            }
        }

        public override string ToString () {
            return string.Format ("[PBTutorial]{{id:{0}, folder:{1}, repeat:{2}, steps:{3}}}", id, folder, repeat, list2string (steps));
        }

        /// <summary>
        /// Builds each item's string with string.Format and joins them with ", " inside brackets:
        /// an empty list gives "[]", two steps give "[A, B]", and a null item becomes an empty
        /// entry.
        /// </summary>
        private string list2string(IList list) {
            int count = list.Count;
            string[] list_array = new string[count];
            for (int i = 0; i < count; ++i) {
                list_array [i] = string.Format ("{0}", list [i]);
            }
            return "[" + string.Join (", ", list_array) + "]";
        }
    }
}
