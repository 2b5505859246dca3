/*
 * Pairs a picture name with an EBgPos value as a protobuf-net contract under tags 1 and 2, and
 * ToString shows both, printing a null picture as empty text.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBBGSet {
        private string _bg_pic;
        private EBgPos _bg_pos;

        public PBBGSet() {
        }

        [ProtoMember(1)]
        public string bg_pic {
            get { return _bg_pic; }
            set { _bg_pic = value; }
        }

        [ProtoMember(2)]
        public EBgPos bg_pos {
            get { return _bg_pos; }
            set { _bg_pos = value; }
        }


        override public string ToString() {
            return string.Format("[PBBGSet]{{bg_pic:{0}, bg_pos:{1}}}", bg_pic, bg_pos);
        }
    }
}
