/*
 * Listens for the start-conversation client event and opens one of two UI panels for it, and
 * forwards task nodes to a task tip panel that must first be set through SetTaskTipPanel.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using TaskLogic;
using UnityEngine;

namespace IxneLix.Match3
{
    public class ConversationManager : LogicSingleton<ConversationManager>
    {
        private TaskTipUIPanel m_TaskTipUiPanel;

        public override void InitLogic()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int) ClientEventId.START_CONVERSATION, StartConversation);
        }

        private void StartConversation(ClientEvent eve)
        {
            object converse = eve.GetParameter<object>((int) Page_ShowUIPanel_EventParamID.Page_ShowUIPanel_EventParam_Converse);
            OptionalDialogNode dialogNode = converse as OptionalDialogNode;
            // Only an OptionalDialogNode opens the interaction panel; any other object, including
            // null, opens the conversation panel, and the object is passed on unchanged.
            string panelName = (null == dialogNode) ? "p_conversationPanel" : "p_interactionPanel";
            LogicSingleton<UIPanelManager>.GetInstance().ShowUIPanel(panelName, converse);
        }

        public void SetTaskTipPanel(TaskTipUIPanel panel)
        {
            m_TaskTipUiPanel = panel;
        }
        
        public void PopupTaskTip(List<TaskNode> taskNodes)
        {
            // Before SetTaskTipPanel has run, or with a null list, tips are dropped silently.
            if (null == m_TaskTipUiPanel || null == taskNodes)
            {
                return;
            }

            foreach (var taskNode in taskNodes)
            {
                m_TaskTipUiPanel.PushTaskTip(taskNode);
            }
        }
    }
}
