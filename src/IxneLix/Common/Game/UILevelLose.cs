using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// The level is lost (GameFailState): its button gives up to the retry screen, as giving up when out of moves does
    /// (UILevelContinue), whose start plays the level again and whose close leaves it.
    /// </summary>
    public class UILevelLose : UIBase
    {
        private Button _closeBtn;

        public override void OnInit()
        {
            _closeBtn = transform.Find("bg/close_btn").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickCloseBtn);
        }

        public override void OnShow(params object[] param) { }

        public override void OnShowAnimFinished() { }

        public override void OnClose() { }

        private void OnClickCloseBtn()
        {
            LuaFramework.Util.PlayEffSound("button_click");
            MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPreview", true);
            MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelLose");
        }
    }
}
