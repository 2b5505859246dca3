/*
 * Stores one tutorial cell entry for PBTutorialSteps.cells as a protobuf-net contract: an integer
 * cell_x/cell_y pair, an ETutorialAnimType value and a locked flag, plus a one-line ToString dump.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorialCells {
        [global::ProtoBuf.ProtoMember(1)]
        public int cell_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public int cell_y{
            get;
            set;
        }

        /// <summary>
        /// protobuf-net writes the enum as its underlying integer, so renumbering ETutorialAnimType
        /// members changes how saved data decodes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public ETutorialAnimType anim_type{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public bool locked{
            get;
            set;
        }

        public override string ToString () {
            return string.Format ("[PBTutorialCells]{{cell_x:{0}, cell_y:{1}, anim_type:{2}, locked:{3}}}", cell_x, cell_y, anim_type, locked);
        }
    }
}
