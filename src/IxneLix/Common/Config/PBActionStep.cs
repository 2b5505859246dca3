/*
 * Holds one step record as a protobuf-net contract, made of scalar fields, a single PBHead for
 * tips, and two owned lists of PBHead and PBBGSet entries. Each value sits behind a property with
 * a fixed wire tag, and the serializer reads and writes through those properties. ToString
 * flattens the whole record into one bracketed line, and nested items appear through their own
 * ToString.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBActionStep {
        private int _id;
        private int _step;
        private EQuestActionType _setp_type;
        /// <summary>
        /// The list is created here and has no setter, so callers and the serializer add items to
        /// this same instance. Nothing in this class reassigns it, which lets list2string read
        /// Count without a null check.
        /// </summary>
        private List<PBHead> _character_head = new List<PBHead>();
        /// <summary>
        /// Has no initializer, so tips stays null until it is set or read from input, and ToString
        /// then prints it as empty text.
        /// </summary>
        private PBHead _tips;
        private string _dialog_pic;
        private List<PBBGSet> _bg = new List<PBBGSet>();
        private int _dialogue_id;
        private ETriggerType _eve;
        private float _delay_time;
        private int _next_dialog_id;

        public PBActionStep() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public int step {
            get { return _step; }
            set { _step = value; }
        }

        [ProtoMember(3)]
        public EQuestActionType setp_type {
            get { return _setp_type; }
            set { _setp_type = value; }
        }

        [ProtoMember(4)]
        public List<PBHead> character_head {
            get { return _character_head; }
        }

        /// <summary>
        /// Tag 5 is not used between character_head (4) and tips (6). Tags, not declaration order,
        /// identify fields in the encoded data, so renumbering one changes how stored data is read
        /// back.
        /// </summary>
        [ProtoMember(6)]
        public PBHead tips {
            get { return _tips; }
            set { _tips = value; }
        }

        [ProtoMember(7)]
        public string dialog_pic {
            get { return _dialog_pic; }
            set { _dialog_pic = value; }
        }

        [ProtoMember(8)]
        public List<PBBGSet> bg {
            get { return _bg; }
        }

        [ProtoMember(9)]
        public int dialogue_id {
            get { return _dialogue_id; }
            set { _dialogue_id = value; }
        }

        [ProtoMember(10)]
        public ETriggerType eve {
            get { return _eve; }
            set { _eve = value; }
        }

        [ProtoMember(11)]
        public float delay_time {
            get { return _delay_time; }
            set { _delay_time = value; }
        }

        [ProtoMember(12)]
        public int next_dialog_id {
            get { return _next_dialog_id; }
            set { _next_dialog_id = value; }
        }


        override public string ToString() {
            // Doubled braces are literal braces in the format string. List fields go through
            // list2string, and delay_time is formatted with the current culture's decimal
            // separator.
            return string.Format("[PBActionStep]{{id:{0}, step:{1}, setp_type:{2}, character_head:{3}, tips:{4}, dialog_pic:{5}, bg:{6}, dialogue_id:{7}, eve:{8}, delay_time:{9}, next_dialog_id:{10}}}", id, step, setp_type, list2string(character_head), tips, dialog_pic, list2string(bg), dialogue_id, eve, delay_time, next_dialog_id);
        }

        /// <summary>
        /// Renders each element through "{0}", which calls its ToString and turns a null element
        /// into empty text, then joins the parts. For example, two PBBGSet items give
        /// "[[PBBGSet]{...}, [PBBGSet]{...}]", and an empty list gives "[]".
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
