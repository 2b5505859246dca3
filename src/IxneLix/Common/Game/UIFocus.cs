/*
 * A small panel that offers to join an online group. Its join button opens a fixed link through
 * the system handler and then closes the panel; its close button only closes it. Both buttons are
 * assigned in the scene and wired in OnInit.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class UIFocus : UIBase {

        public Button Join;
        public Button close;

        private string fbUrl = "https://www.facebook.com/groups/000000000000000/";

        public override void OnClose()
        {
        }

        public override void OnInit()
        {
            Join.onClick.AddListener(JoinFB);
            close.onClick.AddListener(ClosePanel);
        }

        public override void OnShow(params object[] param)
        {
        }

        public override void OnShowAnimFinished()
        {
        }

        public void JoinFB()
        {
            Application.OpenURL(fbUrl);
            // The panel closes right after the link is handed to the system.
            ClosePanel();
        }

        public void ClosePanel()
        {
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_focusPanel");
        }
    }
}
