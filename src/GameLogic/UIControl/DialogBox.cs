/*
 * Drives one on-screen speech bubble. A controller fills the name plate from a character's data,
 * and the text and bubble sprite from a dialog step. It then shows or hides the linked objects and
 * fires one of the inspector-wired events to play the bubble's start or end effects.
 */
using IxneLix.Common.Config;
using TaskLogic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameLogic.UIControl
{
    public class DialogBox : MonoBehaviour
    {
        public Text m_CharName;
        public Image m_NameBox;
        public Image m_WordsBox;
        public Text m_Words;
        public GameObject[] m_RelateObjects;

        public UnityEvent m_OnRestartTalk;
        public UnityEvent m_OnContinueTalk;
        public UnityEvent m_OnEndTalk;

        public void SetRelateObjectEnabled(bool enable = true)
        {
            foreach(var item in m_RelateObjects)
            {
                item.SetActive(enable);
            }
        }

        /// <summary>
        /// When the speaker changed, the restart event fires instead of the continue event, so a
        /// new speaker's bubble can play its opening effect again.
        /// </summary>
        public void StartTalk(bool charChanged)
        {
            if (charChanged)
            {
                if (null != m_OnRestartTalk)
                {
                    Debug.Log(">>>>>>>>>>>>>>>------------ m_OnRestartTalk");
                    m_OnRestartTalk.Invoke();
                }
            }
            else
            {
                if (null != m_OnContinueTalk)
                {
                    Debug.Log(">>>>>>>>>>>>>>>------------ m_OnContinueTalk");
                    m_OnContinueTalk.Invoke();
                }
            }
        }

        public void EndTalk()
        {
            if(null != m_OnEndTalk)
            {
                m_OnEndTalk.Invoke();
            }
        }

        /// <summary>
        /// With box2 set, the second name-plate sprite is used; the outline colour is only applied
        /// when the name text carries an Outline component.
        /// </summary>
        public void FillNameBox(CharacterNode charData, bool box2 = false)
        {
            m_CharName.text = charData.m_NickName;
            m_NameBox.sprite = box2 ? charData.m_NameBox2 : charData.m_NameBox;

            Outline border = m_CharName.gameObject.GetComponent<Outline>();
            if (null != border)
            {
                border.effectColor = charData.m_BorderColor;
            }
        }

        public void FillTalkWords(PBDialogStep dialogStep)
        {
            m_Words.text = dialogStep.words;
            // The words are assigned but the text component is left disabled; nothing in this
            // class turns it back on.
            m_Words.enabled = false;
            m_WordsBox.sprite = dialogStep.m_DialogBox;
        }
    }
}
