/*
 * Continue offer shown when a level is lost. It lists the level goals still left to collect and
 * the boosters in an add-steps product, with the product's price on the buy button. Goal and
 * booster entries come from three GameObjectPools built from template children in OnInit, are
 * parented under target_info and boosters in OnShow, and go back to their pools in OnClose. Buying
 * closes the panel and pushes the add-step select event, with no coin check in the editor. Closing
 * either returns to the level editor scene or reopens the level preview.
 */
using System.Collections;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UILevelContinue : UIBase
    {
	    // 显示
	    private Transform    _targetRoot;
	    private GameObject   _targetPrefab;
	    private Transform    _boosterRoot;
	    private GameObject   _boosterAddStepPrefab;
	    private GameObject   _boosterPrefab;
	    /// <summary>
	    /// Separator icon kept under the boosters root; it is not pooled, so recycling skips it and
	    /// attaches it again.
	    /// </summary>
	    private GameObject   _addIcon;
	    private Button       _buyBtn;
	    private Text         _goldText;
	    private Button       _closeBtn;

		// 对象池
		private GameObjectPool _targetPool;
	    private GameObjectPool _boosterAddStepPool;
	    private GameObjectPool _boosterPool;
	    
        public override void OnInit()
        {
	        // 查找节点, 缓存对象
	        _targetRoot           = transform.Find("bg/target_info");
	        _targetPrefab         = transform.Find("bg/target_template").gameObject;
	        _boosterRoot          = transform.Find("bg/boosters");
	        _boosterAddStepPrefab = transform.Find("bg/booster_addstep_template").gameObject;
	        _boosterPrefab        = transform.Find("bg/booster_template").gameObject;
	        _goldText             = transform.Find("bg/buy_btn/text/money").GetComponent<Text>();
	        _addIcon              = transform.Find("bg/boosters/add_icon").gameObject;
	        
	        _buyBtn = transform.Find("bg/buy_btn").GetComponent<Button>();
	        _buyBtn.onClick.AddListener(OnClickBuyBtn);
	        _closeBtn = transform.Find("bg/close_btn").GetComponent<Button>();
	        _closeBtn.onClick.AddListener(OnClickCloseBtn);

	        // 创建对象池
	        _targetPool         = GetPool("targets", _targetPrefab, 1, 10);
	        _boosterAddStepPool = GetPool("boostersAddStep", _boosterAddStepPrefab, 1, 10);
	        _boosterPool        = GetPool("boosters", _boosterPrefab, 1, 10);
        }

        public override void OnShow(params object[] param)
        {
	        // 关卡目标
	        var goals = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.Data;
	        if (goals != null)
		        LoadTarget(goals);

	        // 道具
	        var product = param[0] as PBBoostersProduct;
	        if (product != null)
		        LoadBoosters(product);
        }

        public override IEnumerator PlayOpenAnim()
        {
	        //播放音效
	        LuaFramework.Util.PlayEffSound("level_lose");
	        yield return YieldPlayAnimation(GetComponent<Animation>(), "LevelContinue_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
	        //播放音效
	        LuaFramework.Util.PlayEffSound("panel_close");
	        yield return YieldPlayAnimation(GetComponent<Animation>(), "LevelContinue_close");
        }

        private void LoadTarget(PBLevelGoal goals)
        {
	        // Goals whose chip has no config or no grade resource are skipped, as are goals
	        // already fully collected, so only outstanding targets appear with their remaining
	        // count.
	        for (int i = 0; i < goals.collections.Count; i++)
	        {
		        PBCollection collection = goals.collections[i];
		        PBChip       chipData   = LevelController.GetChipData(collection.chip_id);
		        if (chipData == null || chipData.grade_resource.Count < 1)
		        {
			        continue;
		        }

				uint leftCount = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftCollectCount(collection.chip_id);
				if (leftCount == 0)
					continue;
		        
				string resStr = chipData.grade_resource[0];
		        GameObject targetObj = _targetPool.NextAvailableObject();
		        targetObj.transform.SetParent(_targetRoot);
		        targetObj.transform.localPosition = Vector3.zero;
		        targetObj.transform.localScale    = Vector3.one;
				targetObj.transform.Find("number_text").GetComponent<Text>().text = leftCount.ToString();
		        
		        Image image = targetObj.transform.Find("target_icon").GetComponent<Image>();
		        // The icon is reloaded only when the current sprite's name differs from the first
		        // grade resource, so reused pool entries keep a matching sprite; an image with no
		        // texture gets no load at all.
		        if (image.mainTexture != null)
		        {
			        if (image.sprite == null || !image.sprite.name.Equals(resStr))
			        {
						MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(
							image.mainTexture.name, 
							resStr, (sprite) =>
							{
								image.sprite = sprite;
							});
					}
		        }
			}
        }

        private void LoadBoosters(PBBoostersProduct product)
        {
			for (int i = 0; i < product.items.Count; i++)
			{
				uint itemId = product.items[i].item_id;
				PBBoostersItem item = BoostersConfigManager.Instance.GetItem(itemId);
				if (item == null)
				{
					continue;
				}

				GameObject boosterObj = null;
				if (item.type == EBoostersType.AddStep)
				{
					boosterObj = _boosterAddStepPool.NextAvailableObject();
				}
				else
				{
					boosterObj = _boosterPool.NextAvailableObject();
				}

				Image image = null;
				var icon = boosterObj.transform.Find("icon");
				// Entries with an icon child are treated as the plain booster template, and those
				// without use their own Image; OnClose uses the same icon-child test to pick the
				// pool.
				if (icon != null)
				{
					image = icon.GetComponent<Image>();
					boosterObj.transform.SetParent(_boosterRoot);
				}
				else
				{
					image = boosterObj.GetComponent<Image>();
					// Detaching _addIcon and attaching it again after the entry makes it the last
					// child, so it follows the add-step booster in sibling order.
					_addIcon.transform.SetParent(null);	// 回收时是父节点, 必须提前从父节点分离
					boosterObj.transform.SetParent(_boosterRoot);
					_addIcon.transform.SetParent(_boosterRoot);
				}

				boosterObj.transform.localPosition = Vector3.zero;
				boosterObj.transform.localScale    = Vector3.one;
				
				if (image != null)
				{
					var resStr = item.icon;
					
					// The callback also resizes the image to the loaded sprite's native size.
					MonoBehaviourSingle<UIResMgr>.instance.LoadImage(
						image.mainTexture.name,
						resStr, tex =>
						{
							image.sprite = tex;
							image.SetNativeSize();
							
						});
				}
			}
			// The separator shows only when the product has more than one item, counting items
			// skipped for missing config.
			_addIcon.SetActive(product.items.Count > 1);
			
			_goldText.text = product.price.ToString();
        }

        public override void OnClose()
        {
	        // 回收对象(先回收一次脱离 boosters)
	        var children = _boosterRoot.GetChildren();
	        for (int i = 0; i < children.Length; i++)
	        {
		        if (children[i].gameObject == _addIcon)
		        {
			        continue;
		        }

		        if (children[i].Find("icon") != null)
		        {
					_boosterPool.ReturnObjectToPool("boosters", children[i].gameObject);
		        }
		        else
		        {
					_boosterAddStepPool.ReturnObjectToPool("boostersAddStep", children[i].gameObject);
				}
	        }
	        // DetachChildren also unparents _addIcon, so it is attached again right after.
	        _boosterRoot.DetachChildren();
	        _addIcon.transform.SetParent(_boosterRoot);

	        children = _targetRoot.GetChildren();
	        for (int i = 0; i < children.Length; i++)
	        {
                _targetPool.ReturnObjectToPool("targets", children[i].gameObject);
	        }
	        _targetRoot.DetachChildren();
        }

        public override void OnShowAnimFinished() { }

        private void OnClickBuyBtn()
        {
	        // Looks up the add-steps product for how many times steps were already added in this
	        // level; with no product the click does nothing.
	        var productFromServer = BoostersConfigManager.Instance.GetAddStepsProducts
	        										      (SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.addStepsTimes);
	        if (productFromServer != null)
	        {
		        // 编辑器中
		        if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
		        {
			        MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelContinue");
			        MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(
				        NetManagertoLua.GameEventID.E_Game_AddStep_Select, true, 0f, true);
		        }
		        // 正常游戏中
		        else
		        {
			        // 花费
			        int coin = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin);
			        // A price equal to the coin balance is allowed: price 900 with 900 coins goes
			        // ahead, while 901 opens the no-coin dialog. This method only compares and
			        // does not change the balance.
			        if (productFromServer.price > coin)
			        {
						MonoBehaviourSingle<UIManager>.instance.OpenDialogUI
		                ("MessageBox", "dlg_nocoin");
			        }
					else
			        {
		                MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelContinue");
		                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(
			                NetManagertoLua.GameEventID.E_Game_AddStep_Select, true, 0f, true);
			        }
		        }
	        }
        }
        
        private void OnClickCloseBtn()
        {
	        // 关闭时退出关卡
	        if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
	        {
		        MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelContinue");
		        SingletonBase<GlobalProfileData>.GetInstance().ClearData();
		        SceneManager.LoadScene("LevelEditor_playrix");
	        }
	        else
	        {
		        MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPreview", true);
		        MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelContinue");
	        }
        }

    }
}
