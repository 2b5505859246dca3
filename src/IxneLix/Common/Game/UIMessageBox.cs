/*
 * Message box panel. OnInit finds the text and the button by child path, and OnShow fills the text
 * through a localization lookup. The close button asks UIManager to close MessageBox, so the panel
 * must have been opened under that name.
 */
namespace IxneLix.Common.Game
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using IxneLix.Common.Utility;
    using UnityObject = UnityEngine.Object;
    using LuaFramework;

    public class UIMessageBox : UIBase
    {
        private Text _text;
        private Button _closeBtn;

        public override void OnInit()
        {
            _text = transform.Find("bg/text").GetComponent<Text>();
            _closeBtn = transform.Find("bg/btn").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickCloseBtn);
        }

        public override void OnShow(params object[] param)
        {
            // Only the first param is used, as the id passed to GetStrById. A literal backslash
            // followed by n in the result becomes a real line break.
            if(param.Length > 0)
            {
                string msg = param[0] as string;
                string text = MonoBehaviourSingle<LocalizationAssistant>.instance.GetStrById(msg);
                _text.text = text.Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// Plays a sound, then waits for the MessageBox_open clip on this object's Animation
        /// component.
        /// </summary>
        public override IEnumerator PlayOpenAnim()
        {
			LuaFramework.Util.PlayEffSound ("panel_open");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "MessageBox_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
			LuaFramework.Util.PlayEffSound ("panel_close");
			yield return YieldPlayAnimation(GetComponent<Animation>(), "MessageBox_close");
		}

		public override void OnClose()
        {
            
        }

        public override void OnShowAnimFinished()
        {
            
        }

        void OnClickCloseBtn()
        {
            MonoBehaviourSingle<UIManager>.instance.CloseUI("MessageBox");
        }
    }
}
