namespace IxneLix.Common.ClientEvents
{
    /// <summary>
    /// An event pushed through ClientEventManager: its id and the arguments it was pushed with.
    /// </summary>
    public class ClientEvent
    {
        public enum EventID
        {
            CHANGE_LEVEL_SUCCEED = 20001,
        }

        private readonly int m_Id;
        private readonly object[] m_Params;

        public ClientEvent(int id, object[] args)
        {
            m_Id = id;
            m_Params = args ?? new object[0];
        }

        public int EventId
        {
            get { return m_Id; }
        }

        public object[] Params
        {
            get { return m_Params; }
        }

        public T GetParameter<T>(int index)
        {
            return (T)m_Params[index];
        }

        public T GetParameter<T>(uint index)
        {
            return GetParameter<T>((int)index);
        }
    }

    /// <summary>Event ids of the C# side that are not GameEventID members.</summary>
    public enum ClientEventId
    {
        LUA_SKIN_PLAY_ANIM = 20002,
        /// <summary>The Conversation task asks for its dialog: [taskId, DialogNode].</summary>
        START_CONVERSATION = 4010, // = GameEventID.E_Task_StartConversation
    }

    /// <summary>Argument positions of pushed events.</summary>
    public enum EventParamID
    {
        PARAM_ID = 0,
    }
}
