/*
 * Runs a whole dialog fragment. On enable it takes the dialog node passed through the panel
 * manager, sets the background and one actor per position, and then advances through the
 * fragment's steps one click at a time. Each step is voiced by the actor at its position, and the
 * previous speaker steps aside when the speaker changes. OnTalkStepDone ends a line by clearing
 * the flag that blocks clicks and, for steps carrying an option node, showing the option buttons.
 * The chosen option sets the group that later steps must match, and running past the last step
 * reports the finished dialog and hides the panel.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TaskLogic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.BI;
using DG.Tweening;

namespace IxneLix.Match3
{
    public class ConversationUIPanel : UIPanelBase
    {
        public RawImage m_FullBackground;
        public RawImage m_LeftBackground;
        public RawImage m_RightBackground;
        /// <summary>
        /// Set when a line starts and cleared by OnTalkStepDone; while set, next and skip clicks
        /// are ignored.
        /// </summary>
        bool m_TextPrinting;
        public GameObject m_InteractiveOption;
        public GameObject[] m_InteractiveHiddenList;

        /// <summary>
        /// Option group chosen last; steps tagged with a different nonzero group are passed over.
        /// It is zero before any choice, so only untagged steps play.
        /// </summary>
        int m_DialogGroup;

        public List<ConversationActor> m_ConversationBox;

        public Text[] m_OptionText;

        public DOTweenAnimation m_AnimOptionShow;
        public DOTweenAnimation m_AnimOptionHide;
        
        PBDialogFragment m_DialogData;

        List<PBDialogStep> m_DialogSteps;

        /// <summary>
        /// Index of the step on screen; SetDialogData sets it to -1 so the first PlayNextTalk lands
        /// on step 0.
        /// </summary>
        int m_CurrentStepIndex;
        /// <summary>
        /// 可能存在同一个角色话份内容说话的情况，此时无需做说话中的角色切换
        /// </summary>
        ConversationActor m_TakingActor;

        RawImage m_CurrentBackground;

        /// <summary>
        /// True while the current step ends in a choice, which blocks next and skip until an option
        /// is picked.
        /// </summary>
        bool HasOptionFollowed()
        {
            if (null == m_DialogSteps)
            {
                return false;
            }

            if (m_CurrentStepIndex < 0 || m_CurrentStepIndex >= m_DialogSteps.Count)
            {
                return false;
            }

            return null != m_DialogSteps[m_CurrentStepIndex].m_OptionNode;
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            // Actors are cleared even when no parameter was passed, so a re-enabled panel does not
            // show the previous dialog's characters.
            foreach(ConversationActor conversition in m_ConversationBox)
            {
                conversition.ClearCharacterData();
            }

            object data = LogicSingleton<UIPanelManager>.GetInstance().GetLastParam();
            if (null == data)
            {
                return;
            }

            ShowOptionView(false);            

            m_DialogGroup = 0;
            m_TakingActor = null;
            SetDialogData(data as DialogNode);
            MonoBehaviourSingle<BIManager>.instance.LogDialogue(m_DialogData.dialog_id, m_CurrentStepIndex, eDialogueClick.None);
            PlayNextTalk(false);
        }

        private void OnDisable()
        {
            foreach (ConversationActor conversition in m_ConversationBox)
            {
                conversition.ClearCharacterData();
            }
            m_DialogData = null;
        }

        /// <summary>
        /// 将对话数据导入界面对象
        /// </summary>
        /// <param name="dialogNode"></param>
        public void SetDialogData(DialogNode dialogNode)
        {
            m_DialogData = dialogNode.m_DialogData;
            m_CurrentStepIndex = -1;
            m_DialogSteps = dialogNode.m_DialogData.steps;

            m_FullBackground.texture = null;
            m_LeftBackground.texture = null;
            m_RightBackground.texture = null;
            m_FullBackground.gameObject.SetActive(false);
            m_LeftBackground.gameObject.SetActive(false);
            m_RightBackground.gameObject.SetActive(false);

            if (null != dialogNode.m_BackgroundImage)
            {
                switch (dialogNode.m_BackgoundImgPos)
                {
                    case DialogNode.EBackgoundImgPos.Backgroud_FullScreen:
                        m_CurrentBackground = m_FullBackground;
                        break;
                    case DialogNode.EBackgoundImgPos.Backgroud_LeftAligned:
                        m_CurrentBackground = m_LeftBackground;
                        break;
                    case DialogNode.EBackgoundImgPos.Backgroud_RightAligend:
                        m_CurrentBackground = m_RightBackground;
                        break;
                    default:
                        m_CurrentBackground = null;
                        break;
                 }

                 m_CurrentBackground.texture = dialogNode.m_BackgroundImage; 
                m_CurrentBackground.gameObject.SetActive(true);
            }

            // Actor slots pair with the fragment's actors by index. Extra slots stay cleared,
            // actors beyond the slot count are ignored, and so are actors without character data.
            for (int i = 0; i < m_ConversationBox.Count; i++)
            {
                if(i >= m_DialogData.actors.Count)
                {
                    break;
                }

                CharacterNode charNode = m_DialogData.actors[i].m_CharNode;
                if (null == charNode)
                {
                    continue;
                }

                m_ConversationBox[i].InitCharacterData(charNode);
            }
        }

        public void OnSkipConversation()
        {
            if (HasOptionFollowed())
            {
                return;
            }

            if(m_TextPrinting)
            {
                return;
            }

            MonoBehaviourSingle<BIManager>.instance.LogDialogue(m_DialogData.dialog_id, m_CurrentStepIndex, eDialogueClick.Skip);
            PlayNextTalk(true);
        }

        public void OnClickNext()
        {
            if(HasOptionFollowed())
            {
                return;
            }
            
            if(m_TextPrinting)
            {
                return;
            }

            MonoBehaviourSingle<BIManager>.instance.LogDialogue(m_DialogData.dialog_id, m_CurrentStepIndex, eDialogueClick.Next);
            PlayNextTalk(false);
        }

        /// <summary>
        /// The loop advances at least once. It keeps going while skipping to the next step that has
        /// an option node, or while a step belongs to another option group. For example, with group
        /// 2 chosen, steps tagged 1 are passed over while steps tagged 0 or 2 play. Reaching the
        /// end closes the conversation instead.
        /// </summary>
        private void PlayNextTalk(bool skip = false)
        {
            PBDialogStep step = null;
            do
            {
                m_CurrentStepIndex++;
                if (m_CurrentStepIndex >= m_DialogSteps.Count)
                {
                    EndConversation();
                    return;
                }
                step = m_DialogSteps[m_CurrentStepIndex];
            } while ((skip && null == step.m_OptionNode) || (step.option_group != 0 && step.option_group != m_DialogGroup));

            ConversationActor lastActor = m_TakingActor;
            // pos_index selects the actor slot directly, so it has to be within m_ConversationBox.
            m_TakingActor = m_ConversationBox[step.pos_index];

            Debug.Log("talktalkaltk step " + m_CurrentStepIndex + " pos " + step.pos_index);

            // Comparing with the previous speaker both sends that actor aside and tells the new
            // one whether to play its bubble's restart effect. On the first step lastActor is
            // null, so charChanged is true.
            bool charChanged = m_TakingActor != lastActor;

            if ((null != lastActor) && charChanged)
            {
                lastActor.WaitAside();
            }

            m_TakingActor.CharacterTalk(step, charChanged);

            m_TextPrinting = true;
        }

        /// <summary>
        /// Any exception, such as an out-of-range step index, is logged as a warning and then
        /// rethrown.
        /// </summary>
        public void PlayTalkAnim()
        {
            try
            {
                PBDialogStep step = m_DialogSteps[m_CurrentStepIndex];
                if (null != step.m_AnimChar)
                {
                    UIPanelManager.PushClientEvent(NetManagertoLua.GameEventID.E_Task_DialogAnim, false, step);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e);
                throw;
            }
        }

        public void OnTalkStepDone()
        {
            m_TextPrinting = false;

            PBDialogStep step = m_DialogSteps[m_CurrentStepIndex];

            // Task tips tied to the step pop up when its line finishes, before any options appear.
            LogicSingleton<ConversationManager>.GetInstance().PopupTaskTip(step.m_TipTasks);

            if (null != step.m_OptionNode)
            {
                ShowOptionView(true);

                List<PBDialogOption> options = step.m_OptionNode.m_OptionData.options;

                // Only as many options as there are text slots are labelled; surplus options get
                // no text, and unused slots keep their earlier labels.
                for (int i = 0; i < options.Count; i++)
                {
                    if (i >= m_OptionText.Length)
                    {
                        break;
                    }

                    PBDialogOption option = options[i];
                    m_OptionText[i].text = option.option_words;
                }

                if (null != m_AnimOptionShow)
                {
                    m_AnimOptionShow.DORestart(false);
                }
            }
        }

        IEnumerator WaitForNextTalk(float seconds)
        {
            yield return new WaitForSeconds(seconds);

            var step = m_DialogSteps[m_CurrentStepIndex];
        }

        private void EndConversation()
        {
            if (null != m_DialogData)
            {
                UIPanelManager.PushClientEvent(NetManagertoLua.GameEventID.E_Task_FinishConversation, true, m_DialogData.dialog_id);
            }

            this.gameObject.SetActive(false);         
        }

        /// <summary>
        /// choice becomes the group filter for following steps: only steps whose option_group is
        /// zero or equal to choice play next.
        /// </summary>
        public void OnOptionSelected(int choice)
        {
            ShowOptionView(false);

            m_DialogGroup = choice;

            OptionSelectNode optionNode = m_DialogSteps[m_CurrentStepIndex].m_OptionNode;
            if(null != optionNode)
            {
                MonoBehaviourSingle<BIManager>.instance.LogSelection(m_DialogData.dialog_id, optionNode.m_OptionData.dialog_id, choice);
            }

            PlayNextTalk();
        }

        /// <summary>
        /// The option panel and the hidden list are shown alternately: showing options hides every
        /// object in m_InteractiveHiddenList, and hiding them brings those objects back. Nothing
        /// happens when no option panel is assigned.
        /// </summary>
        public void ShowOptionView(bool show)
        {
            if(null == m_InteractiveOption)
            {
                return;
            }

            m_InteractiveOption.SetActive(show);

            foreach(var item in m_InteractiveHiddenList)
            {
                item.SetActive(!show);
            }
        }
    }
}
