/*
 * Tips panel that shows a single text. Both the close and the confirm button close it through
 * UIManager under the name p_popupTipsPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class UIPopupTips : UIBase
    {
        Animation animation;
        public Text tips;
        public Button close;
        public Button confirm;
        string content;

        public void ClosePanel()
        {
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_popupTipsPanel");
        }

        public override IEnumerator PlayOpenAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(animation, "PopupTips_Open");
        }
        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(animation, "PopupTips_Close");
        }

        public override void OnClose()
        {
        }

        public override void OnInit()
        {
            animation = GetComponent<Animation>();
            // Both buttons share ClosePanel, so confirming and closing behave the same.
            close.onClick.AddListener(ClosePanel);
            confirm.onClick.AddListener(ClosePanel);
        }

        public override void OnShow(params object[] param)
        {
			Debug.LogError(param.Length);
			// Only the first param is used, as the text; with no params, the previous text stays.
			if (param.Length > 0)
            {
                content = param[0] as string;
                tips.text = content;
            }
        }

        public override void OnShowAnimFinished()
        {
        }
    }
}
