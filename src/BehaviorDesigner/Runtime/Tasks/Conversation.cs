/*
 * Starts a dialog and waits for it to end. It pushes a start-conversation event carrying this
 * task's id and dialog data, then stays Running until a finish-conversation event names the same
 * dialog id. The finish listener is registered just before the start event is pushed, and it is
 * removed in OnEnd.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using static NetManagertoLua;
using TaskLogic;
using IxneLix;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Common;
using UnityEngine.UI;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("--Aniland--")]
	public class Conversation : PersistentAction
	{
		[Tooltip("对话内容")]
		public DialogNode m_ConversationData;

		/// <summary>
		/// Set only by FinishConversation and polled on each tick by OnUpdateAction.
		/// </summary>
		private bool _end;

		public override bool IsSaveOnFinish
		{
			get { return true; }
		}

		public override void OnAwake()
		{
			_end = false;
		}

		public override void OnStartAction()
		{
			MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_FinishConversation, FinishConversation);
			MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Task_StartConversation, true, 0f, TaskId, m_ConversationData);
		}

		public override TaskStatus OnUpdateAction()
		{
			if (_end)
				return TaskStatus.Success;
			return TaskStatus.Running;
		}

		public override void OnEnd()
		{
			MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_FinishConversation, FinishConversation, true);
		}

		public override void PreExport()
		{
		}

		public void FinishConversation(IxneLix.Common.ClientEvents.ClientEvent evt)
		{
			int dialogId = evt.GetParameter<int>(0);
			// Finish events for any other dialog id are ignored, so another conversation's end
			// does not finish this task.
			if(dialogId != m_ConversationData.GetDialogId())
				return;

			_end = true;
		}
	}
}
