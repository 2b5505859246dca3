/*
 * Drives the main game screen's HUD. OnInit caches the four corner anchors and their child widgets
 * once. OnShow fills the currency counters and the current level number from PlayerLogic, and each
 * balance notice message refreshes them again. The corner panels slide in and out through named
 * Animation clips, where forward true means close and false means open. The task, public-area and
 * level buttons clear the CanvasGroup's interactable flag before opening another panel, and only
 * the bottom open animation sets it back. The lives countdown is redrawn every frame from
 * BalanceLogic.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.Match3;
using IxneLix.Common.Resource;

namespace IxneLix.Common.Game
{
	public class UIGameView: UIBase
	{
        private Transform _topLeft;
        private Transform _topRight;
        private Transform _bottomLeft;
        private Transform _bottomRight;
        /// <summary>
        /// Red-dot marker under the task button; ShowNewTaskIcon toggles it and a task button click
        /// clears it.
        /// </summary>
        private Transform _taskNew;
        /// <summary>
        /// Public-area button, shown only while the map logic reports a public area.
        /// </summary>
        private Transform _publicEdit;
        
        private Text _livesNum;
        private Text _livesTimer;
        private Transform _livesInfinite;
        private Text _goldNum;
        private Text _dyeNum;
        private Text _starNum;

        private Text _levelNum;

        private Button _addLivesBtn;

        private Button _settingBtn;

        private Animation anim_TopLeft;
        private Animation anim_TopRight;
        private Animation anim_BottomLeft;
        private Animation anim_BottomRight;
        /// <summary>
        /// Gates clicks on the whole view; the task, public and level buttons set interactable to
        /// false, and only PlayBottomClose with forward false sets it back to true.
        /// </summary>
        private CanvasGroup canvasGroup;

		/// <summary>
		/// Every child path is resolved once here; transform.Find returns null for a missing child,
		/// so a renamed node makes the following GetComponent call throw during init.
		/// </summary>
		public override void OnInit()
        {
            canvasGroup= GetComponent<CanvasGroup>();
            _topLeft = transform.Find("Anchor_TopLeft");
            anim_TopLeft = _topLeft.GetComponent<Animation>();

            _topRight = transform.Find("Anchor_TopRight");
            anim_TopRight = _topRight.GetComponent<Animation>();

            _bottomLeft = transform.Find("Anchor_BottomLeft");
            anim_BottomLeft = _bottomLeft.GetComponent<Animation>();
            
            _bottomRight = transform.Find("Anchor_BottomRight");
            anim_BottomRight = _bottomRight.GetComponent<Animation>();
            
            _taskNew = transform.Find("Anchor_BottomLeft/btn_task/New");
            _publicEdit = transform.Find("Anchor_BottomLeft/btn_public");

            var taskBtn = transform.Find("Anchor_BottomLeft/btn_task").GetComponent<Button>();
            taskBtn.onClick.AddListener(OnClickTaskBtn);
            var publicBtn = transform.Find("Anchor_BottomLeft/btn_public").GetComponent<Button>();
            publicBtn.onClick.AddListener(OnClickPublicBtn);

            Button match3Btn = transform.Find("Anchor_BottomRight/btn_match3").GetComponent<Button>();
            match3Btn.onClick.AddListener(OnClickLevelBtn);

            _levelNum = transform.Find("Anchor_BottomRight/btn_match3/Level").GetComponent<Text>();
            
            _livesNum = transform.Find("Anchor_TopLeft/image_power/Num").GetComponent<Text>();
            _livesTimer = transform.Find("Anchor_TopLeft/image_power/Timer").GetComponent<Text>();
            _livesInfinite = transform.Find("Anchor_TopLeft/image_power/Infinite");

            _goldNum = transform.Find("Anchor_TopLeft/image_gold/Text").GetComponent<Text>();
            _dyeNum = transform.Find("Anchor_TopLeft/image_dye/Text").GetComponent<Text>();

            _starNum = transform.Find("Anchor_TopRight/image_star/Text").GetComponent<Text>();

            _addLivesBtn = transform.Find("Anchor_TopLeft/image_power/add").GetComponent<Button>();
            _addLivesBtn.onClick.AddListener(OnClickBuyLives);
            
            // Keeps the counters in step with balance changes while the view exists, since OnShow
            // reads them only once per show.
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().RegisterHandler<PBBalanceNotice>(EMessageId.MSG_Balance_Notice,OnBalanceNotice);
            
            ShowPublicBtn(LogicSingleton<PlayerLogic>.GetInstance().MapLogic.HasPublicArea());

            _settingBtn = _topRight.Find("btn_settings").GetComponent<Button>();
            _settingBtn.onClick.AddListener(OnClickSettingBtn);
        }

        /// <summary>
        /// Logs the whole notice as indented JSON, then writes star, gold, heart and dye from
        /// notice.balance into the four counters.
        /// </summary>
        private void OnBalanceNotice(PBBalanceNotice notice,EMessageCode code)
        {
            Debug.LogFormat("Balance update: {0}", JsonUtility.ToJson(notice, true));
            var balance = notice.balance;
          
            SetStar(balance.star);
            SetGold(balance.gold_coin);
            SetLives(balance.heart);
            SetDye(balance.dye);

        }

        public override void OnShow(params object[] param)
        {
            // Reads the cached balances so the counters are right as soon as the view opens,
            // before any balance notice arrives.
            int lives = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Heart);
            int gold = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin);
            int star = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Star);
            int dye = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Dye);

            SetLives(lives);
            SetGold(gold);
            SetStar(star);
            SetDye(dye);

            int curLevel = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            _levelNum.text = curLevel.ToString();

            // The bottom-right corner, which holds the level button, is hidden whenever
            // LevelManager returns no setup for the current level number.
            var levelSetup = SingletonBase<LevelManager>.GetInstance().GetLevelSetup(curLevel);
            _bottomRight.gameObject.SetActive(levelSetup != null);

            // Passing false plays the open clips for all four corners; through PlayBottomClose
            // this also re-checks the public button and re-enables input.
            PlayAllCloseAnim(false);
        }

        public override void OnClose()
        {
        }

        public override void OnShowAnimFinished()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
            // Runs every frame so the lives countdown ticks down on screen.
            UpdateLiveTimerText();
        }

        #region anim
        /// <summary>
        /// With forward true this plays the close clips for both bottom corners. With false it
        /// plays the open clips, re-checks whether the public button should show, and is the only
        /// place that re-enables canvasGroup input.
        /// </summary>
        public void PlayBottomClose(bool forward = true)
        {
            if (forward)
            {
                PlayAnimation(anim_BottomRight, "GameView_CloseBottomRight");
                PlayAnimation(anim_BottomLeft, "GameView_CloseBottomLeft");
            }
            else
            {
                PlayAnimation(anim_BottomRight, "GameView_OpenBottomRight");
                PlayAnimation(anim_BottomLeft, "GameView_OpenBottomLeft");
                ShowPublicBtn(LogicSingleton<PlayerLogic>.GetInstance().MapLogic.HasPublicArea());
                canvasGroup.interactable = true;
            }
        }
        public void PlayTopClose(bool forward = true)
        {
            if (forward)
            {
                PlayAnimation(anim_TopLeft, "GameView_CloseTopLeft");
                PlayAnimation(anim_TopRight, "GameView_CloseTopRight");
            }
            else
            {
                PlayAnimation(anim_TopLeft, "GameView_OpenTopLeft");
                PlayAnimation(anim_TopRight, "GameView_OpenTopRight");
            }
        }

        /// <summary>
        /// Plays the settings clip pair on the top-right Animation and leaves the other corners
        /// alone.
        /// </summary>
        public void PlayCloseSetting(bool forward=true)
        {
            if(forward)
            {
                PlayAnimation(anim_TopRight, "GameView_CloseSetting");
            }
            else
            {
                PlayAnimation(anim_TopRight, "GameView_OpenSetting");
            }
        }

        public void PlayTopLeftClose(bool forward = true)
        {
            if (forward)
            {
                PlayAnimation(anim_TopLeft, "GameView_CloseTopLeft");
            }
            else
            {
                PlayAnimation(anim_TopLeft, "GameView_OpenTopLeft");
            }
        }

        /// <summary>
        /// There is no matching open clip in this method, so reopening goes through
        /// PlayTopClose(false) or PlayAllCloseAnim(false).
        /// </summary>
        public void PlayTopRightCloseFromTask()
        {
            PlayAnimation(anim_TopRight, "GameView_CloseTopRightFromTask");
        }

        /// <summary>
        /// Same as PlayAllCloseAnim, but the top-right corner, which holds the star counter and
        /// settings button, stays in place.
        /// </summary>
        public void PlayAllCloseAnimExStar(bool forward = true)
        {
            PlayTopLeftClose(forward);
            PlayBottomClose(forward);
        }

        public void PlayAllCloseAnim(bool forward = true)
        {
            PlayTopClose(forward);
            PlayBottomClose(forward);
        }
        #endregion

        #region reddot
        public void ShowNewTaskIcon(bool show)
        {
            _taskNew.gameObject.SetActive(show);
        }
        #endregion
        #region top UI
        /// <summary>
        /// Shows the infinite-lives marker in place of the number; the two are always set opposite
        /// to each other.
        /// </summary>
        public void SetLiveInifinite(bool inifinite)
        {
            _livesInfinite.gameObject.SetActive(inifinite);
            _livesNum.gameObject.SetActive(!inifinite);
        }
        public void SetLives(int val)
        {
            _livesNum.text = val.ToString();
        }

        public void SetLivesTimer(int leftSeconds)
        {
            // Redraws the timer from BalanceLogic's remaining seconds.
            UpdateLiveTimerText();
        }

        public void SetGold(int val)
        {
            _goldNum.text = val.ToString();
        }
        public void SetDye(int val)
        {
            _dyeNum.text = val.ToString();
        }
        public void SetStar(int val)
        {
            _starNum.text = val.ToString();
        }
        #endregion
        #region bottom UI
        public void ShowPublicBtn(bool state)
        {
            _publicEdit.gameObject.SetActive(state);
        }
        #endregion

        #region logic function
        /// <summary>
        /// Opens the BuyLives panel only when the heart balance is zero or below; with any lives
        /// left the click does nothing.
        /// </summary>
        private void OnClickBuyLives ()
        {
            int money = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney
                (ECurrencyXType.Currency_Heart);

            if (money <= 0)
                MonoBehaviourSingle<UIManager>.instance.OpenUI("BuyLives");
        }
        /// <summary>
        /// Input is disabled before the Lua task panel loads. The blueprint panel is opened as well
        /// only when the player has a pending new-blueprint event, and the red dot is cleared
        /// either way.
        /// </summary>
        private void OnClickTaskBtn()
        {
            canvasGroup.interactable = false;
            AppFacade.Instance.PanelResManager.CallLuaLoadUI("p_taskPanel");

            if (LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType.PE_NewBluePrint))
            {
                MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_bluePrintPanel");
            }
            ShowNewTaskIcon(false);

        }
        /// <summary>
        /// Input stays off until PlayBottomClose(false) runs again.
        /// </summary>
        private void OnClickPublicBtn()
        {
            canvasGroup.interactable = false;
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_publicEditPanel");
        }
        /// <summary>
        /// Locks input and slides every corner out, then opens the loading screen with its prepare
        /// argument and then the level preview.
        /// </summary>
        private void OnClickLevelBtn()
        {
            canvasGroup.interactable = false;
            PlayAllCloseAnim();
            MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelLoading", "LevelLoading_prepare");
            MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPreview");
            
        }
        private void OnClickSettingBtn()
        {
            MonoBehaviourSingle<UIManager>.instance.OpenUI("Setting");
        }
        #endregion

        /// <summary>
        /// Splits the remaining seconds into two-digit minutes and seconds. For example, 125 gives
        /// 2 and 5, shown as 02:05, and 3600 gives 60:00 because hours are not split out.
        /// </summary>
        private void UpdateLiveTimerText()
        {
            int leftNumber = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.LeftSecondsToUpdateLives;
            int min = leftNumber / 60;
            int sec = leftNumber % 60;
            _livesTimer.text = string.Format("{0:00}:{1:00}", min, sec);
            // A lives cooldown timepoint of 0 replaces the countdown with FULL, after the
            // formatted text has been written.
            if (LogicSingleton<PlayerLogic>.GetInstance().PlayerData.balance.lives_cd_timepoint == 0)
                _livesTimer.text = "FULL";
        }
    }
}
