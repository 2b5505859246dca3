/*
 * Holds the settings of one tutorial arrow, as kept in PBTutorialSteps.arrows, as a protobuf-net
 * contract with field numbers 1 to 9: scale, delay, angle, two offsets, the is_point_cell flag
 * with a cell_x/cell_y pair, and the ui_obj string.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorialArrows {
        [global::ProtoBuf.ProtoMember(1)]
        public float scale{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public float delay{
            get;
            set;
        }

        /// <summary>
        /// angle is an int, unlike the float members around it, so protobuf-net writes it as a
        /// varint rather than a four-byte float.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public int angle{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public float offset_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(5)]
        public float offset_y{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(6)]
        public bool is_point_cell{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(7)]
        public int cell_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(8)]
        public int cell_y{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(9)]
        public string ui_obj{
            get;
            set;
        }

        /// <summary>
        /// Prints every property in declaration order; the doubled braces are string.Format escapes
        /// for literal { and }, and a null ui_obj prints as nothing after "ui_obj:".
        /// </summary>
        public override string ToString () {
            return string.Format ("[PBTutorialArrows]{{scale:{0}, delay:{1}, angle:{2}, offset_x:{3}, offset_y:{4}, is_point_cell:{5}, cell_x:{6}, cell_y:{7}, ui_obj:{8}}}", scale, delay, angle, offset_x, offset_y, is_point_cell, cell_x, cell_y, ui_obj);
        }
    }
}
