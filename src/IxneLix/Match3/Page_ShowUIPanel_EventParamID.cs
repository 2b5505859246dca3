namespace IxneLix.Match3
{
    /// <summary>Argument positions of ClientEventId.START_CONVERSATION, as the Conversation task pushes it.</summary>
    public enum Page_ShowUIPanel_EventParamID
    {
        Page_ShowUIPanel_EventParam_TaskId = 0,
        Page_ShowUIPanel_EventParam_Converse = 1,
    }
}
