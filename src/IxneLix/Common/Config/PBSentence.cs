/*
 * Pairs an int id with text content under protobuf-net tags 1 and 2. ToString prints the content
 * as is, and a null content prints as empty text.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBSentence {
        private int _id;
        private string _content;

        public PBSentence() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public string content {
            get { return _content; }
            set { _content = value; }
        }


        override public string ToString() {
            return string.Format("[PBSentence]{{id:{0}, content:{1}}}", id, content);
        }
    }
}
