using IxneLix.Common.BI;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// The level is won (GameSuccessState): shows the gold it awards; the button pays it, makes the next level the
    /// current one and leaves the level.
    /// </summary>
    public class UILevelFinished : UIBase
    {
        private Text _goldText;
        private Button _okBtn;

        public override void OnInit()
        {
            _goldText = transform.Find("bg/gold_text").GetComponent<Text>();
            _okBtn = transform.Find("bg/ok_btn").GetComponent<Button>();
            _okBtn.onClick.AddListener(OnClickOkBtn);
        }

        public override void OnShow(params object[] param)
        {
            _goldText.text = SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold.ToString();
        }

        public override void OnShowAnimFinished() { }

        public override void OnClose() { }

        private void OnClickOkBtn()
        {
            if (this.State != eUIState.Opened)
            {
                return;
            }

            LuaFramework.Util.PlayEffSound("button_click");
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
            {
                // the editor's test play: the retry screen plays the level again or goes back to the editor
                MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPreview", true);
                MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelFinished");
            }
            else
            {
                var player = LogicSingleton<PlayerLogic>.GetInstance();
                player.BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin,
                    SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold, eBITokenActionSource.PassLevel);
                player.SetCurrentLevel(SingletonBase<GlobalProfileData>.GetInstance().CurLevelIndex + 1);
                AppFacade.Instance.GameManager.ExitLevel("LevelFinished");
            }
        }
    }
}
