/*
 * Settings panel. OnInit finds its buttons, toggles and UID text by child path under bg and wires
 * their handlers, and OnShow fills the UID from player data and matches the toggles to the current
 * pause state of music and effects. Opening it tells the GameView panel to play its close
 * animations with true, and the close button calls the same method with false before closing
 * Setting. GameView must therefore be loaded whenever this panel shows or closes.
 */
namespace IxneLix.Common.Game
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using IxneLix.Common.Utility;
    using LuaFramework;
    using IxneLix.Match3;

    public class UISetting : UIBase
    {
        private Button _closeBtn;
        private Button _supportBtn;
        private Button _nameBtn;
        private Button _datatransferBtn;
        private Button _loginBtn;
        private Toggle _soundBtn;
        private Toggle _musicBtn;
        private Text _uidText;
        Animation animation;

        public override void OnInit()
        {
            animation = GetComponent<Animation>();
            _closeBtn = transform.Find("bg/close_btn").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickCloseBtn);
            _supportBtn = transform.Find("bg/support_btn").GetComponent<Button>();
            _supportBtn.onClick.AddListener(OnClickSupportBtn);
            _nameBtn = transform.Find("bg/name_btn").GetComponent<Button>();
            _nameBtn.onClick.AddListener(OnClickNameBtn);
            // The name and login buttons keep their listeners, but their Button component is
            // disabled so they do not respond; their handlers are empty.
            _nameBtn.enabled = false;
            _datatransferBtn = transform.Find("bg/datatransfer_btn").GetComponent<Button>();
            _datatransferBtn.onClick.AddListener(OnClickDataTransferBtn);
            _loginBtn = transform.Find("bg/login_btn").GetComponent<Button>();
            _loginBtn.onClick.AddListener(OnClickLoginBtn);
            _loginBtn.enabled = false;
            _soundBtn = transform.Find("bg/sound_toggle").GetComponent<Toggle>();
            _soundBtn.onValueChanged.AddListener(OnSoundToggleChange);
            _musicBtn = transform.Find("bg/music_toggle").GetComponent<Toggle>();
            _musicBtn.onValueChanged.AddListener(OnMusicToggleChange);
            _uidText = transform.Find("bg/uid_bg/uid").GetComponent<Text>();
        }

        public override void OnShow(params object[] param)
        {
            var player = LogicSingleton<PlayerLogic>.GetInstance().PlayerData;
            // The UID text is left unchanged when there is no player data.
            if (player != null)
            {
                _uidText.text = string.Format("UID:{0}", player.account.user_id);
            }

			MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(true);

			// A toggle is on when its audio is paused. Setting isOn raises onValueChanged if the
			// value changes, which plays the click sound and applies the same pause state again.
			_musicBtn.isOn = LuaFramework.Util.IsBgMusicPaused();
			_soundBtn.isOn = LuaFramework.Util.IsEffAudioPaused();
        }

        public override IEnumerator PlayOpenAnim()
        {
			LuaFramework.Util.PlayEffSound ("panel_open");
            yield return YieldPlayAnimation(animation, "Setting_Open");
        }

        public override IEnumerator PlayCloseAnim()
        {
			LuaFramework.Util.PlayEffSound ("panel_close");
			yield return YieldPlayAnimation(animation, "Setting_Close");
		}

		public override void OnShowAnimFinished()
        {
        }

        public override void OnClose()
        {

        }
        void OnClickCloseBtn()
        {
			// GameView is told before the close of Setting is queued.
			MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(false);
			MonoBehaviourSingle<UIManager>.instance.CloseUI("Setting");
        }

        void OnClickSupportBtn()
        {
			LuaFramework.Util.PlayEffSound ("button_click");
			// Support and data transfer open the same DataTransfer panel; they differ only in the
			// bool passed to its OnShow.
			MonoBehaviourSingle<UIManager>.instance.OpenUI("DataTransfer", true);
        }

        void OnClickNameBtn()
        {

        }

        void OnClickDataTransferBtn()
        {
			LuaFramework.Util.PlayEffSound ("button_click");
			MonoBehaviourSingle<UIManager>.instance.OpenUI("DataTransfer", false);
        }

        void OnClickLoginBtn()
        {

        }

        void OnSoundToggleChange(bool selected)
        {
			LuaFramework.Util.PlayEffSound ("click_round_bubbly_button");
			// Selected means sound off: on pauses effect audio, off resumes it. The click sound
			// plays before the change is applied.
			if (selected)
			{
				LuaFramework.Util.PauseEffSound ();
			}
			else
			{
				LuaFramework.Util.UnPauseEffAudio ();
			}
		}


        void OnMusicToggleChange(bool selected)
        {
			LuaFramework.Util.PlayEffSound ("click_round_bubbly_button");
			// Same pattern as the sound toggle, applied to background music.
			if (selected)
			{
				LuaFramework.Util.PauseBgAudio ();
			}
			else
			{
				LuaFramework.Util.UnPauseBgAudio ();
			}
		}
    }
}
