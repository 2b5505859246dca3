/*
 * Holds a start and a target integer coordinate pair as a protobuf-net contract with field numbers
 * 1 to 4, kept in PBTutorialSteps.kiteflys.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class PBTutorialKiteFly {
        [global::ProtoBuf.ProtoMember(1)]
        public int start_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        public int start_y{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(3)]
        public int target_x{
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public int target_y{
            get;
            set;
        }

        /// <summary>
        /// For start (1, 2) and target (3, 4) this returns "[PBTutorialKiteFly]{start_x:1,
        /// start_y:2, target_x:3, target_y:4}"; {{ and }} are escaped braces.
        /// </summary>
        public override string ToString () {
            return string.Format ("[PBTutorialKiteFly]{{start_x:{0}, start_y:{1}, target_x:{2}, target_y:{3}}}", start_x, start_y, target_x, target_y);
        }
    }
}
