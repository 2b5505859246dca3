/*
 * Shows the offer to buy lives for coins, together with a countdown to the next life refill. The
 * lives amount and coin cost are read from the game config on show and read again when buying, so
 * the price charged is the one current at click time. OnUpdate re-reads the refill countdown each
 * frame, and lastSeconds limits rebuilding the text to frames where the countdown changed.
 */
using System;
using System.Collections;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.BI;
using IxneLix.Common.Utility;
using IxneLix.Match3;

namespace IxneLix.Common.Game
{
    public class UIBuyLives : UIBase
    {
        private Text _livesText;
        private Text _livesDescText;
        private Text _costText;

        private Button _buyBtn;
        private Button _closeBtn;

        /// <summary>
        /// The last countdown value written to the description; reset to 0 on each show.
        /// </summary>
        private int lastSeconds;

        public override void OnInit()
        {
            _livesText = transform.Find("bg/lives/num").GetComponent<Text>();
            _livesDescText = transform.Find("bg/text").GetComponent<Text>();
            _costText = transform.Find("bg/btn/text/gold").GetComponent<Text>();
            _buyBtn = transform.Find("bg/btn").GetComponent<Button>();
            _buyBtn.onClick.AddListener(OnClickBuy);

            _closeBtn = transform.Find("bg/btn_close").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickClose);
        }

        public override void OnShow(params object[] param)
        {
            lastSeconds = 0;
            var cfg = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
            // Without the config, the amount and cost labels keep their old text.
            if (cfg != null)
            {
                _livesText.text = cfg.buy_lives_once.ToString();
                _costText.text = cfg.buy_lives_cost.ToString();
            }
            UpdateDescText();
        }

        private void UpdateDescText()
        {
            int seconds = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.LeftSecondsToUpdateLives;
            // Rewrites only when the value changes; a countdown of 0 right after OnShow leaves the
            // description as it was.
            if (lastSeconds != seconds)
            {
                lastSeconds = seconds;
                // 125 seconds gives 2 minutes and 5 seconds, passed as the first and second format
                // arguments to the localized template.
                int min = seconds / 60;
                int sec = seconds % 60;
                string s = MonoBehaviourSingle<LocalizationAssistant>.GetInstance().GetStrById("buylives");
                // With no localized template, the old text stays.
                if (!string.IsNullOrEmpty(s))
                {
                    _livesDescText.text = String.Format(s, min, sec);
                }
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            UpdateDescText();
        }

        public override IEnumerator PlayOpenAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_open");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "BuyLives_open");
        }
        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "BuyLives_close");
        }

        public override void OnShowAnimFinished()
        {
        }

        public override void OnClose()
        {
        }

        private void OnClickBuy()
        {
            PBGameConfig cfg = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
            if (cfg == null)
            {
                return;
            }

            // 扣货
            int ownCoin = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin);
            // The balance is compared before anything is charged, so nothing changes when coins
            // are short.
            if (ownCoin < cfg.buy_lives_cost)
            {
                MonoBehaviourSingle<UIManager>.instance.OpenUI("MessageBox", "dlg_nocoin");
                return;
            }
            // Coins are deducted by adding the negated cost, then hearts are added by
            // buy_lives_once; both changes are tagged as a lives purchase.
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, -(int)cfg.buy_lives_cost, eBITokenActionSource.BuyLives);
            
            // 加体力
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Heart, (int)cfg.buy_lives_once, eBITokenActionSource.BuyLives);

            MonoBehaviourSingle<UIManager>.instance.CloseUI("BuyLives");
        }

        private void OnClickClose()
        {
            MonoBehaviourSingle<UIManager>.instance.CloseUI("BuyLives");
        }
    }
}
