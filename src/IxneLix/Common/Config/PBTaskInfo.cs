/*
 * Records progress for one task: its id, an ETaskState, and the done_step and total_step counters
 * under tags 1 to 4. The counters are stored as set, with no check that done_step stays within
 * total_step, and PBTaskProfile keeps a list of these.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBTaskInfo {
        private int _task_id;
        private ETaskState _task_state;
        private int _done_step;
        private int _total_step;

        public PBTaskInfo() {
        }

        [ProtoMember(1)]
        public int task_id {
            get { return _task_id; }
            set { _task_id = value; }
        }

        [ProtoMember(2)]
        public ETaskState task_state {
            get { return _task_state; }
            set { _task_state = value; }
        }

        [ProtoMember(3)]
        public int done_step {
            get { return _done_step; }
            set { _done_step = value; }
        }

        [ProtoMember(4)]
        public int total_step {
            get { return _total_step; }
            set { _total_step = value; }
        }


        override public string ToString() {
            // The counters print as plain numbers, for example done_step:1, total_step:4, and the
            // state prints by its enum name.
            return string.Format("[PBTaskInfo]{{task_id:{0}, task_state:{1}, done_step:{2}, total_step:{3}}}", task_id, task_state, done_step, total_step);
        }
    }
}
