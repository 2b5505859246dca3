/*
 * Holds one SelectPlayerTemplete record as a protobuf-net contract of nine int members with field
 * numbers 1 to 9: id, entity_id, bone_id, body_id, face_id, head_id, wing_id, pet_id and mout_id,
 * with no logic beyond ToString.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class SelectPlayerTemplete {
        /// <summary>
        /// Every member is an int written as a varint, so values under 128 take one byte, and a
        /// member left at 0 is omitted on write because of protobuf-net's implicit zero default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public int entity_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(3)]
        public int bone_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public int body_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(5)]
        public int face_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(6)]
        public int head_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(7)]
        public int wing_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(8)]
        public int pet_id{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(9)]
        public int mout_id{
            get;
            set;
        }

        /// <summary>
        /// For id 1 with everything else 0 it prints "[SelectPlayerTemplete]{id:1, entity_id:0,
        /// bone_id:0, ...}", the doubled braces being string.Format escapes.
        /// </summary>
        public override string ToString () {
            return string.Format ("[SelectPlayerTemplete]{{id:{0}, entity_id:{1}, bone_id:{2}, body_id:{3}, face_id:{4}, head_id:{5}, wing_id:{6}, pet_id:{7}, mout_id:{8}}}", id, entity_id, bone_id, body_id, face_id, head_id, wing_id, pet_id, mout_id);
        }
    }
}
