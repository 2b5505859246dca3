/*
 * Shows a speech bubble over a character. With bubble type 0, it finds or creates the character
 * from m_Character and shows the configured words. It then waits the duration plus 0.3 s, closes
 * the bubble and pushes the task tips. With type 1, it registers for the bubble-set and
 * finish-conversation events, shows an image-only bubble on whichever character an event names,
 * and succeeds when a finish event arrives. OnEnd removes both listeners.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Utility;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class DialogueBubble : PersistentAction
    {
        /// <summary>
        /// 对话气泡的角色
        /// </summary>
        [Tooltip("选择说话的角色")]
        public CharacterNode m_Character;

        /// <summary>
        /// 对话内容
        /// </summary>
        [Tooltip("气泡内容")]
        public BubbleWord m_Words;

        /// <summary>
        /// 气泡类型 0带字气泡 1不带字气泡
        /// </summary>
        [Tooltip("气泡类型: 0带字气泡 , 1不带字气泡")]
        public SharedInt _bubbleType;

        /// <summary>
        /// 气泡时间
        /// </summary>
        [Tooltip("气泡持续时间")]
        public SharedFloat _duration;

        [Tooltip("是否同时播放说话动画")]
        public SharedBool forbidTalkingAnim;

        /// <summary>
        /// Assigned only on the type 0 path; while it is null, the timeout path in OnUpdateAction
        /// keeps returning Running.
        /// </summary>
        private CharacterBase characrer;

        private CharacterBase currentTalkingCharacter; 

        private float startTime;
        /// <summary>
        /// Accumulates Time.deltaTime, so unlike Delay this timer follows scaled game time.
        /// </summary>
        private float time;
        /// <summary>
        /// Set only by the finish-conversation event.
        /// </summary>
        private bool end;


        public override void OnStartAction()
        {
            end = false;
            time = 0;
            if (_bubbleType.Value == 0)
            {
                Debug.LogError(m_Character);
                characrer = AppFacade.Instance.CharacterManager.GetOrNewCharacter(m_Character.m_TmpCharId);
                if (characrer != null)
                {
                    characrer.ShowBubble(_bubbleType.Value, m_Words.m_Word, m_Words.m_BubbleBox.name,!forbidTalkingAnim.Value);
                }
            }
            else if (_bubbleType.Value == 1)
            {
                MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_SetConversionBubble, ShowImageBubble);
                MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_FinishConversation, FinishConversation);
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            if(end)
                return TaskStatus.Success;

            time += Time.deltaTime;
            // The extra 0.3 s keeps the bubble up slightly longer than configured; for example, a
            // duration of 2 closes it after about 2.3 s of game time.
            if(time < _duration.Value + 0.3f)
                return TaskStatus.Running;
            if (characrer != null)
            {
                // Closing the bubble and pushing the tips happen together on the update that
                // returns Success.
                characrer.CloseBubble();
                CheckTaskTip();
                return TaskStatus.Success;
            } 
            return TaskStatus.Running;
        }

        /// <summary>
        /// 添加对话任务推送
        /// 
        /// 如果在配置表中，那么可以不设置；策划脚本那边设置了。
        /// 这边是为了当对话不在任务表中时，仍旧添加对话任务推送给领单系统
        /// </summary>
        private void CheckTaskTip()
        {
            if (null == m_Words) return;
            LogicSingleton<ConversationManager>.GetInstance().PopupTaskTip(m_Words.m_TipTasks);
        }

        public override void OnEnd()
        {
            // Both listeners are removed regardless of which bubble type ran.
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_SetConversionBubble, ShowImageBubble);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_FinishConversation, FinishConversation);
        }

        public override void PreExport()
        {
        }

        public void ShowImageBubble(IxneLix.Common.ClientEvents.ClientEvent args)
        {
            // Parameter 0 is the character id; if no character is found for it, no bubble is
            // shown.
            int characterId = args.GetParameter<int>(0);

            CharacterBase character = AppFacade.Instance.CharacterManager.GetCharacter(characterId);
            if(character != null)
            {
                // Type 1 bubbles carry no text or box name.
                character.ShowBubble(1, string.Empty, string.Empty,!forbidTalkingAnim.Value);
            }
        }
        public void FinishConversation(IxneLix.Common.ClientEvents.ClientEvent args)
        {
            int characterId = args.GetParameter<int>(0);

            // Ends the task on any finish-conversation event, whatever character id it carries.
            end = true;
        }
    }
}
