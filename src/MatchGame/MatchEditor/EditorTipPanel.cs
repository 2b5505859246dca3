/*
 * Message dialog whose text is set through SetTipContent. The coroutines wait until Start has
 * found the text component, then store the text, the is_second flag and, optionally, an event id
 * and save type. Closing hides "UITipPanel" and pushes the stored event, if any, to
 * ClientEventManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
	public class EditorTipPanel : UIBase
	{
		Button close_btn;
        /// <summary>
        /// A value of -1 means no event is pushed on close.
        /// </summary>
        int m_event_id = -1;
        Text _content;
        bool m_issecond;
        ESaveType m_SaveType;

		void Start()
		{
			close_btn = transform.Find("Background/close").GetComponent<Button>();	
			_content = transform.Find("Background/Text").GetComponent<Text>();

			close_btn.onClick.AddListener(OnCloseBtn);
		}

        
        public void SetTipContent(string tip_content,bool is_second)
		{
			StartCoroutine(ShowTip(tip_content, is_second));
		}
        public void SetTipContent(string tip_content, int event_id, ESaveType P_SaveType, bool is_second)
        {
            StartCoroutine(ShowTip(tip_content, event_id, P_SaveType, is_second));
        }

		void OnCloseBtn()
		{
			SingletonBase<EditorUIMgr>.GetInstance().HideUI("UITipPanel", false, m_issecond);
        
            if (m_event_id != -1)
            {
                IxneLix.Common.ClientEvents.ClientEventManager.instance.PushEvent((NetManagertoLua.GameEventID)m_event_id, true, 0f, m_SaveType);

            }
		}

		IEnumerator ShowTip(string tip_conten,bool is_second)
		{
			// Waiting one frame at a time lets SetTipContent be called before Start has run.
			while (_content == null)
			{
				yield return 0;
			}
            m_issecond = is_second;
            // The reset stops an event from an earlier tip from firing again.
            m_event_id = -1;
            _content.text = tip_conten;
            yield return 0;
		}
        IEnumerator ShowTip(string tip_conten,int event_id, ESaveType P_SaveType, bool is_second)
        {
            while (_content == null)
            {
                yield return 0;
            }
            m_issecond = is_second;
            _content.text = tip_conten;
            m_event_id = event_id;
            m_SaveType = P_SaveType;
            yield return 0;
        }
	}
}
