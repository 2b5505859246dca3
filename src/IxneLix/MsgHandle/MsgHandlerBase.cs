/*
 * Base for message handler classes: each one registers its own handlers, and sends go through the
 * shared NetManager instance, always returning true.
 */
using BelreDex;

namespace IxneLix.MsgHandle {
    public abstract class MsgHandlerBase {
        public abstract void RegisterMessageHandler();

        protected static bool SendToServer<T>(int id, T pb) where T : class {
            NetManager.GetInstance().Send(id, pb);
            return true;
        }
    }
}
