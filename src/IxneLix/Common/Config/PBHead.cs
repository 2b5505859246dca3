/*
 * Describes one head entry, holding a picture name, a front flag, an EHeadPos, an animation name
 * and a loop flag, all serialized by protobuf-net under tags 1 to 5. PBActionStep holds these both
 * in a list and as a single tips value, and its ToString embeds this class's output.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBHead {
        private string _head_pic;
        private bool _is_front;
        private EHeadPos _head_pos;
        private string _spine_anim;
        private bool _spine_loop;

        public PBHead() {
        }

        [ProtoMember(1)]
        public string head_pic {
            get { return _head_pic; }
            set { _head_pic = value; }
        }

        [ProtoMember(2)]
        public bool is_front {
            get { return _is_front; }
            set { _is_front = value; }
        }

        [ProtoMember(3)]
        public EHeadPos head_pos {
            get { return _head_pos; }
            set { _head_pos = value; }
        }

        [ProtoMember(4)]
        public string spine_anim {
            get { return _spine_anim; }
            set { _spine_anim = value; }
        }

        [ProtoMember(5)]
        public bool spine_loop {
            get { return _spine_loop; }
            set { _spine_loop = value; }
        }


        /// <summary>
        /// In a default instance, both strings print as nothing and both flags print as False.
        /// </summary>
        override public string ToString() {
            return string.Format("[PBHead]{{head_pic:{0}, is_front:{1}, head_pos:{2}, spine_anim:{3}, spine_loop:{4}}}", head_pic, is_front, head_pos, spine_anim, spine_loop);
        }
    }
}
