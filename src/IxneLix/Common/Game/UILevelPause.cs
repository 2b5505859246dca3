using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// The level's setting button (GameCtrl): the level is paused while this is open; continue resumes it, quit leaves it.
    /// </summary>
    public class UILevelPause : UIBase
    {
        private Button _continueBtn;
        private Button _quitBtn;

        public override void OnInit()
        {
            _continueBtn = transform.Find("bg/continue_btn").GetComponent<Button>();
            _continueBtn.onClick.AddListener(OnClickContinueBtn);
            _quitBtn = transform.Find("bg/quit_btn").GetComponent<Button>();
            _quitBtn.onClick.AddListener(OnClickQuitBtn);
        }

        public override void OnShow(params object[] param)
        {
            SingletonDestroyOnLoad<LevelController>.Inst.Pause();
        }

        public override void OnShowAnimFinished() { }

        public override void OnClose()
        {
            SingletonDestroyOnLoad<LevelController>.Inst.Resume();
        }

        private void OnClickContinueBtn()
        {
            LuaFramework.Util.PlayEffSound("button_click");
            MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelPause");
        }

        private void OnClickQuitBtn()
        {
            LuaFramework.Util.PlayEffSound("button_click");
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
            {
                // the editor's test play: the retry screen plays the level again or goes back to the editor
                MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPreview", true);
                MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelPause");
            }
            else
            {
                AppFacade.Instance.GameManager.ExitLevel("LevelPause");
            }
        }
    }
}
