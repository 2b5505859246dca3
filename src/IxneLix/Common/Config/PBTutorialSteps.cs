/*
 * Describes one step of a PBTutorial as a protobuf-net contract: a move number, an
 * ETutorialStepFinishType, an optional PBTutorialDialog, a tap_on_bonus flag and lists of
 * PBTutorialArrows, PBTutorialKiteFly and PBTutorialCells. The child objects are serialized nested
 * inside the step, so a whole tutorial reads and writes as one tree starting from PBTutorial.
 * ToString recurses through the children's own ToString methods to print that tree.
 */
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorialSteps {
        /// <summary>
        /// The three lists are created here because their properties have no setters; protobuf-net
        /// fills them by adding to the instances the getters return, and a step with no entries
        /// keeps empty lists rather than null.
        /// </summary>
        private List<PBTutorialArrows> _arrows = new List<PBTutorialArrows>();
        private List<PBTutorialKiteFly> _kiteflys = new List<PBTutorialKiteFly>();
        private List<PBTutorialCells> _cells = new List<PBTutorialCells>();

        /// <summary>
        /// move is a uint, so it holds no negative values and is written as an unsigned varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint move{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public ETutorialStepFinishType finish_type{
            get;
            set;
        }

        /// <summary>
        /// dialog stays null when field 3 is absent from the data; ToString then prints nothing
        /// after "dialog:".
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public PBTutorialDialog dialog{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public bool tap_on_bonus{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(5)]
        public List<PBTutorialArrows> arrows{
            get {
                return _arrows;
            }
        }

        [global::ProtoBuf.ProtoMember(6)]
        public List<PBTutorialKiteFly> kiteflys{
            get {
                return _kiteflys;
            }
        }

        [global::ProtoBuf.ProtoMember(7)]
        public List<PBTutorialCells> cells{
            get {
                return _cells;
            }
        }

        public override string ToString () {
            return string.Format ("[PBTutorialSteps]{{move:{0}, finish_type:{1}, dialog:{2}, tap_on_bonus:{3}, arrows:{4}, kiteflys:{5}, cells:{6}}}", move, finish_type, dialog, tap_on_bonus, list2string (arrows), list2string (kiteflys), list2string (cells));
        }

        /// <summary>
        /// Same formatting as PBTutorial.list2string: bracketed, comma-separated item strings, "[]"
        /// for an empty list.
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
