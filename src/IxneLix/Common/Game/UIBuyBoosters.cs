/*
 * Shows a purchase panel for one booster product chosen by id, then trades coins for that booster.
 * OnShow reads the id, looks up the product, shows its name and starts a coroutine. The coroutine
 * waits for the product's icon before filling in the icon, count, description and price; until
 * then those parts stay hidden, as OnInit and OnClose leave them. The product kept by OnShow is
 * what the buy button charges for, and OnClose clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.BI;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Match3;

namespace IxneLix.Common.Game
{
    public class UIBuyBoosters : UIBase
    {
        private Text _titleText;
        private Text _boosterCount;
        private Text _descText;
        private RawImage _icon;
        private Text _goldText;
        private GameObject _numBg;

        private Button _buyBtn;
        private Button _closeBtn;
        
        /// <summary>
        /// Null until OnShow finds a product and again after OnClose; OnClickBuy does nothing while
        /// it is null.
        /// </summary>
        private PBBoostersProduct _product;

        public override void OnInit()
        {
            _titleText = transform.Find("bg/title").GetComponent<Text>();
            _descText = transform.Find("bg/text").GetComponent<Text>();
            _numBg = transform.Find("bg/num_bg").gameObject;
            _boosterCount = transform.Find("bg/num_bg/count").GetComponent<Text>();
            _icon = transform.Find("bg/icon").GetComponent<RawImage>();
            _goldText = transform.Find("bg/btn/text/gold").GetComponent<Text>();
            _icon.gameObject.SetActive(false);
            _boosterCount.gameObject.SetActive(false);
            _numBg.gameObject.SetActive(false);

            _buyBtn = transform.Find("bg/btn").GetComponent<Button>();
            _buyBtn.onClick.AddListener(OnClickBuy);

            _closeBtn = transform.Find("bg/btn_close").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickClose);
        }

        public override void OnShow(params object[] param)
        {
            if (param.Length < 1)
            {
                return;
            }
            // Unboxing needs a boxed uint exactly, and a boxed int throws InvalidCastException.
            // With no argument or an unknown id, the panel keeps its previous title.
            uint productId = (uint)param[0];
            PBBoostersProduct product = BoostersConfigManager.Instance.GetProduct(productId);
            if (product == null)
            {
                return;
            }

            _titleText.text = product.name;
            _product = product;
            StartCoroutine(LoadBoosterProduct(product));
        }

        public override IEnumerator PlayOpenAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_open");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "BuyBoosters_open");
        }
        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "BuyBoosters_close");
        }

        private IEnumerator LoadBoosterProduct(PBBoostersProduct product)
        {
            BoostersConfigManager.IconRequest request = BoostersConfigManager.Instance.GetBoostersIcon(product.id);
            // The fields are revealed only after the request finishes, so the count and price
            // never appear beside an empty icon.
            yield return request;
            _icon.gameObject.SetActive(true);
            _boosterCount.gameObject.SetActive(true);
            _numBg.SetActive(true);

            _icon.texture = request.Tex;
            _boosterCount.text = product.bind_count.ToString();
            _descText.text = product.description;
            _goldText.text = product.price.ToString();
        }

        public override void OnShowAnimFinished()
        {
        }

        public override void OnClose()
        {
            _product = null;
            // Hides the icon and count so the next OnShow reveals them only after its own icon has
            // loaded.
            _icon.gameObject.SetActive(false);
            _boosterCount.gameObject.SetActive(false);
        }

        private void OnClickBuy()
        {
            // Clicks are ignored while the UI manager blocks input.
            if (MonoBehaviourSingle<UIManager>.instance.DisableInput)
            {
                return;
            }
            if (_product == null)
            {
                return;
            }

            // 扣货
            int cost = _product.price;
            int ownCoin = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin);
            // The balance is checked before charging: with a price of 100 and 80 coins, a no-coin
            // message opens and neither balance changes.
            if (ownCoin < cost)
            {
                MonoBehaviourSingle<UIManager>.instance.OpenDialogUI("MessageBox", "dlg_nocoin");
                return;
            }
            // Coins are removed by adding the negated price, then the product's bind_count
            // boosters are granted, then the panel closes.
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, -cost, eBITokenActionSource.BuyBoosters);
            LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.AddBooster(_product.id, _product.bind_count, true);
            MonoBehaviourSingle<UIManager>.instance.CloseUI("BuyBoosters");
        }

        private void OnClickClose()
        {
            MonoBehaviourSingle<UIManager>.instance.CloseUI("BuyBoosters");
        }
    }
}
