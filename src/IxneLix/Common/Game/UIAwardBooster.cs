/*
 * Popup that shows an awarded booster product. OnShow looks up the product by id and sets the
 * title, and a coroutine loads the booster icon. The icon, count and its background stay hidden
 * until the icon request completes, and OnClose hides them again. Both buttons close the popup
 * registered as "AwardBoosters".
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using LuaFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UIAwardBooster : UIBase
    {
        private Text _titleText;

        private Text _boosterCount;

        private Text _descText;

        private RawImage _icon;

        private GameObject _numBg;

        private Button _buyBtn;

        private Button _closeBtn;

        private PBBoostersProduct _product;

        public override void OnInit()
        {
            // The child paths must match the prefab layout. A missing child makes Find return
            // null, and GetComponent then throws during init.
            _titleText = transform.Find("bg/title").GetComponent<Text>();
            _descText = transform.Find("bg/text").GetComponent<Text>();;
            _numBg = transform.Find("bg/num_bg").gameObject;
            _boosterCount = transform.Find("bg/num_bg/count").GetComponent<Text>();
            _icon = transform.Find("bg/icon").GetComponent<RawImage>();
            // The icon, count and count background start hidden so that nothing stale shows while
            // the icon loads.
            _icon.gameObject.SetActive(false);
            _boosterCount.gameObject.SetActive(false);
            _numBg.gameObject.SetActive(false);
            _buyBtn = transform.Find("bg/btn").GetComponent<Button>();
            _buyBtn.onClick.AddListener(OnClickContinue);
            _closeBtn = transform.Find("bg/btn_close").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnClickClose);
        }

        public override void OnShow(params object[] param)
        {
            if (param.Length < 1)
                return;

            // The first parameter must be a boxed uint. An unboxing cast needs the exact type, so
            // a boxed int throws InvalidCastException. With no parameters, or an unknown id, the
            // popup keeps its previous contents.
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
            yield return YieldPlayAnimation(GetComponent<Animation>(), "AwardBoosters_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
            yield return YieldPlayAnimation(GetComponent<Animation>(), "AwardBoosters_close");
        }

        private IEnumerator LoadBoosterProduct(PBBoostersProduct product)
        {
            BoostersConfigManager.IconRequest request = BoostersConfigManager.Instance.GetBoostersIcon(product.id);
            // Waits on the icon request as a yield instruction. The widgets are shown only after
            // it finishes, together with the texture, bind_count and description.
            yield return request;

            _icon.gameObject.SetActive(true);
            _boosterCount.gameObject.SetActive(true);
            _numBg.gameObject.SetActive(true);
            _icon.texture = request.Tex;
            _boosterCount.text = product.bind_count.ToString();
            _descText.text = product.description;
        }

        public override void OnShowAnimFinished()
        {
        }

        public override void OnClose()
        {
            // Hides the widgets again so that the next OnShow starts from the hidden state that
            // OnInit sets up.
            _product = null;
            _icon.gameObject.SetActive(false);
            _boosterCount.gameObject.SetActive(false);
            _numBg.gameObject.SetActive(false);
        }

        private void OnClickContinue()
        {
            MonoBehaviourSingle<UIManager>.instance.CloseUI("AwardBoosters");
        }

        private void OnClickClose()
        {
            MonoBehaviourSingle<UIManager>.instance.CloseUI("AwardBoosters");
        }
    }
}
