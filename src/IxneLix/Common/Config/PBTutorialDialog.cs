/*
 * Carries the dialog settings of one tutorial step, held in PBTutorialSteps.dialog, as a
 * protobuf-net contract of eleven members: a float duration, a texture name, integer x and y, the
 * text with its text_width, a small_arrow flag and avatar name, scale and x/y values.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorialDialog {
        [global::ProtoBuf.ProtoMember(1)]
        public float duration{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public string texture{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(3)]
        public int x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public int y{
            get;
            set;
        }

        /// <summary>
        /// Field numbers are not contiguous: 5, 6, 8 and 9 are unused here, and protobuf-net skips
        /// fields with those numbers on read, so giving a new member one of them would make any
        /// stored data under that number decode into it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public string text{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(10)]
        public int text_width{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(11)]
        public bool small_arrow{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(12)]
        public string avatar{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(13)]
        public float avatar_scale{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(14)]
        public int avatar_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(15)]
        public int avatar_y{
            get;
            set;
        }

        /// <summary>
        /// Prints all eleven members; a null string such as a missing avatar or text prints as
        /// nothing after its label.
        /// </summary>
        public override string ToString () {
            return string.Format ("[PBTutorialDialog]{{duration:{0}, texture:{1}, x:{2}, y:{3}, text:{4}, text_width:{5}, small_arrow:{6}, avatar:{7}, avatar_scale:{8}, avatar_x:{9}, avatar_y:{10}}}", duration, texture, x, y, text, text_width, small_arrow, avatar, avatar_scale, avatar_x, avatar_y);
        }

    }
}
