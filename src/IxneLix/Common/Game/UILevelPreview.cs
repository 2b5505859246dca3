/*
 * Drives the pre-level dialog. OnInit caches child widgets, wires the button handlers and
 * subscribes to booster-quantity changes. OnShow fills the title, the three front booster slots
 * and the goal icons for the player's current level. Start consumes the selected boosters before
 * entering the level. The per-slot selection array isSltProps is rebuilt on every OnShow and is
 * shared by the slot click handlers, the quantity-change handler and OnClickStart. Passing any
 * argument to OnShow puts the panel in retry mode, which changes the button label, the open sound,
 * the spine display and what closing does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;
using LuaFramework;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UILevelPreview : UIBase
    {
        // UI Control
        private GameObject[] _btnProps;

        /// <summary>
        /// Widgets of the role skill panel; within this class only SetRoleInfo writes to them.
        /// </summary>
        private Text textPieceNum;
        private Text textEffectNum;
        private Image spritePiece;
        private Image spriteEffect;
        private Image spriteRole;

        private Text textTitle;

        // sync update UI Op
        private bool[] isSltProps;
        /// <summary>
        /// Set whenever TogglePropsWithIdx changes a selection, and cleared on each OnShow.
        /// </summary>
        private bool isDirty = false;

        // target

        private Transform _targetRoot;
        /// <summary>
        /// Template icon under GridTarget that the pool clones. While shown, goal icons are
        /// parented to _targetRoot; OnClose hands them back to _targetPool.
        /// </summary>
        private GameObject _targetPrefab;
        private GameObjectPool _targetPool;

        // start

        private Text _startText;

        // booster
        private List<PBBoostersProduct> _frontProducts;

        // retry
        private bool _retry;
        /// <summary>
        /// Animated node that is visible only while the panel is in retry mode.
        /// </summary>
        private GameObject _spine;

        public UILevelPreview()
        {
        }

        /// <summary>
        /// Runs when the panel is created. The child paths are fixed against the prefab hierarchy,
        /// and every later method relies on the references cached here.
        /// </summary>
        public override void OnInit()
        {
            // player item logic you get evet of boosters usage changed
            LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.HandlePlayerBoostersNumChanged += HandlePlayerBoostersNumChanged;
            
            _targetRoot = transform.Find("bg/GridTarget");
            _targetPrefab = transform.Find("bg/GridTarget/SpriteTargetIcon").gameObject;

            Transform bgNode = transform.Find("bg");
            Transform groupRole = bgNode.Find("GroupRole");
            GameObject btnStart = bgNode.Find("BtnStart").gameObject;
            _startText = bgNode.Find("BtnStart/Text").GetComponent<Text>();
            GameObject btnClose = transform.Find("bg/SpriteBg/BtnClose").gameObject;
            // Three booster slots. Index i pairs with element i of the front product list from
            // BoostersConfigManager, both in OnShow and in OnClickStart.
            _btnProps = new GameObject[3];
            _btnProps[0] = bgNode.Find("BtnProps1").gameObject;
            _btnProps[1] = bgNode.Find("BtnProps2").gameObject;
            _btnProps[2] = bgNode.Find("BtnProps3").gameObject;
            textTitle = bgNode.Find("TextTitle").GetComponent<Text>();

            textPieceNum = groupRole.Find("SkillPanel/TextPieceNum").GetComponent<Text>();
            textEffectNum = groupRole.Find("SkillPanel/TextEffectNum").GetComponent<Text>();
            spritePiece = groupRole.Find("SkillPanel/SpritePiece").GetComponent<Image>();
            spriteEffect = groupRole.Find("SkillPanel/SpriteEffect").GetComponent<Image>();
            spriteRole = groupRole.Find("SpritePoet").GetComponent<Image>();

            Transform targetNode = bgNode.Find("GridTarget");

            btnClose.GetComponent<Button>().onClick.AddListener(OnClickClose);
            btnStart.GetComponent<Button>().onClick.AddListener(OnClickStart);
            _btnProps[0].GetComponent<Button>().onClick.AddListener(SelectBooster1);
            _btnProps[1].GetComponent<Button>().onClick.AddListener(SelectBooster2);
            _btnProps[2].GetComponent<Button>().onClick.AddListener(SelectBooster3);

            // Slots start hidden; SetPropsInfo reveals each one after its booster icon has loaded.
            _btnProps[0].SetActive(false);
            _btnProps[1].SetActive(false);
            _btnProps[2].SetActive(false);
            
            _spine = transform.Find("spine").gameObject;
            _spine.SetActive(false);

            // OnClose returns objects under this same "targets" key.
            _targetPool = GetPool("targets", _targetPrefab, 1, 10);
        }
        
        // 刷新道具数目显示
        private void HandlePlayerBoostersNumChanged(uint boosterProductid, uint quantity)
        {
            // Quantity events can arrive while the panel is hidden or animating, and only an
            // opened panel redraws. OnShow reads fresh quantities anyway.
            if (State != eUIState.Opened)
            {
                return;
            }

            // Looks for the slot whose product id matches, bounded by both lists, so front
            // products beyond the three buttons are ignored. Example: with ids [11,12,13] and
            // event id 12, slot 1 is updated and the loop stops.
            for (var i = 0; i < _frontProducts.Count && i < _btnProps.Length; ++i)
            {
                var chanedId = _frontProducts[i].id;
                if (chanedId == boosterProductid)
                {
                    var textNum = _btnProps[i].transform.Find("TextCount").GetComponent<Text>();
                    var spriteAdd = _btnProps[i].transform.Find("SpriteAdd").GetComponent<Image>();
                    // At zero the plus sign replaces the count, so a click leads to the shop.
                    if (quantity == 0)
                    {
                        spriteAdd.enabled = true;
                        textNum.text = string.Empty;
                    }
                    else
                    {
                        spriteAdd.enabled = false;
                        textNum.text = "" + quantity;
                    }
                    
                    // A selected slot keeps its count hidden, matching ToggleProps, even though
                    // the text value was updated.
                    textNum.gameObject.SetActive(!this.isSltProps[i]);
                    
                    break;
                }
            }
        }

        /// <summary>
        /// Picks the sound from _retry, which OnShow sets.
        /// </summary>
        public override IEnumerator PlayOpenAnim()
        {
            if (_retry)
            {
                LuaFramework.Util.PlayEffSound("level_restart");
            }
            else
            {
                LuaFramework.Util.PlayEffSound("panel_open");
            }

            yield return YieldPlayAnimation(GetComponent<Animation>(), "LevelPreview_open");
        }

        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(GetComponent<Animation>(), "LevelPreview_close");
        }

        public override void OnShow(params object[] param)
        {
            // Any argument, whatever its value, means retry; a call with no arguments means a
            // first attempt.
            if (param.Length > 0)
            {
                _retry = true;
            }
            else
            {
                _retry = false;
            }
            
            if (_retry)
            {
                _startText.text = "RETRY";
            }
            else
            {
                _startText.text = "START";
            }
            
            _spine.SetActive(_retry);

            // Slots are hidden again here. The SetPropsInfo coroutines show them as icons arrive,
            // so slots with no front product stay hidden.
            _btnProps[0].SetActive(false);
            _btnProps[1].SetActive(false);
            _btnProps[2].SetActive(false);
                    
            // sync update UI Op
            isSltProps = new bool[BoostersConfigManager.Instance.FrontCount];
            // Selection state starts fresh on every showing, so choices from an earlier attempt do
            // not carry over.
            isSltProps[0] = false;
            isSltProps[1] = false;
            isSltProps[2] = false;
            isDirty = false;
            
            int curLevelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            
            // The title uses current_level_no directly; for example, level 7 gives "Level 7".
            string title = string.Format("Level {0}", curLevelIdx);
            textTitle.text = title;

            _frontProducts = BoostersConfigManager.Instance.GetFrontProducts();
            if (_frontProducts != null)
            {
                for (var i = 0; i < _frontProducts.Count; ++i)
                {
                    var product = _frontProducts[i];
                    // The quantity is read now and passed into the coroutine, so the count drawn
                    // when the icon arrives is this snapshot. Later changes reach the slot through
                    // HandlePlayerBoostersNumChanged.
                    uint num = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(product.id);
                    StartCoroutine(SetPropsInfo(product.id, i, num));
                    // A slot is unlocked when its unlock level is at or below the current level: 5
                    // against current level 5 is unlocked, 6 against 5 is locked. Unlocked slots
                    // show either the plus sign (none owned) or the count; locked slots show only
                    // the lock background.
                    if (product.unlocked_level <= curLevelIdx)
                    {
                        _btnProps[i].transform.Find("SpriteSelectBg").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("SpriteNumBg").gameObject.SetActive(true);
                        _btnProps[i].transform.Find("SpriteAdd").gameObject.SetActive(num == 0);
                        _btnProps[i].transform.Find("SpriteSelect").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("TextCount").gameObject.SetActive(num != 0);
                        _btnProps[i].transform.Find("SpriteLockBg").gameObject.SetActive(false);
                    }
                    else
                    {
                        _btnProps[i].transform.Find("SpriteSelectBg").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("SpriteNumBg").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("SpriteAdd").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("SpriteSelect").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("TextCount").gameObject.SetActive(false);
                        _btnProps[i].transform.Find("SpriteLockBg").gameObject.SetActive(true);
                    }
                }
            }

            // load targets
            PBLevelSetup setupInfo = SingletonBase<LevelManager>.GetInstance().GetLevelSetup(curLevelIdx);
            // Goal icons load only when the setup, its level file and the goal all resolve;
            // otherwise the target grid stays empty.
            if (setupInfo != null)
            {
                PBLevelSetting levelSetting =
                    AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(setupInfo.level_file);
                if (levelSetting != null)
                {
                    PBLevelGoal levelGoal = levelSetting.level_goal;
                    if (levelGoal != null)
                    {
                        LoadTarget(levelGoal);
                    }
                }
            }
        }

        /// <summary>
        /// Takes one pooled icon for each collection that has a known chip, at least one grade
        /// resource and a nonzero count, so zero-count goals are not displayed.
        /// </summary>
        private void LoadTarget(PBLevelGoal goals)
        {
            for (int i = 0; i < goals.collections.Count; i++)
            {
                PBCollection collect = goals.collections[i];
                PBChip chip = LevelController.GetChipData(collect.chip_id);
                if (chip == null || chip.grade_resource.Count < 1)
                    continue;

                uint number = collect.number;
                if (number == 0)
                    continue;

                // The first grade resource names the icon sprite.
                string resName = chip.grade_resource[0];

                var go = _targetPool.NextAvailableObject();
                go.transform.SetParent(_targetRoot);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                var text = go.transform.Find("TextCount").GetComponent<Text>();
                text.text = "" + number;
                
                Image image = go.GetComponent<Image>();
                // Loading is keyed on the name of the texture the image already uses, so an icon
                // without a texture keeps its template look. A pooled icon whose sprite already
                // has the wanted name is reused as is. The callback assigns the sprite when
                // LoadImage delivers it.
                if (image.mainTexture != null)
                {
                    if (image.sprite == null || !image.sprite.name.Equals(resName))
                    {
                        MonoBehaviourSingle<UIResMgr>.GetInstance()
                            .LoadImage(image.mainTexture.name, resName, (sprite) => { image.sprite = sprite; });
                    }
                }
            }
        }

        /// <summary>
        /// In retry mode, closing abandons the level. In the editor play state it clears profile
        /// data and reloads the level editor scene; otherwise GameManager exits the level. On a
        /// first attempt it backs out of the loading flow instead, animating away the loading
        /// screen and the game view.
        /// </summary>
        private void OnClickClose()
        {
            if (_retry)
            {
                if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Editor)
                {
                    UIManager.instance.CloseUI("LevelPreview");
                    SingletonBase<GlobalProfileData>.GetInstance().ClearData();
                    SceneManager.LoadScene("LevelEditor_playrix");
                }
                else
                {
                    AppFacade.Instance.GameManager.ExitLevel("LevelPreview");
                }
            }
            else
            {
                UILoading loading = UIManager.instance.GetUI<UILoading>("LevelLoading");
                if (loading != null)
                {
                    // Started on UIManager, so the loading-screen animation is not tied to this
                    // panel, which is closed just below.
                    UIManager.instance.StartCoroutine(CloseLevelLoadingUI(loading));
                }

                UIGameView gameView = UIManager.instance.GetUI<UIGameView>("GameView");
                if (gameView != null)
                {
                    gameView.PlayAllCloseAnim(false);
                }

                UIManager.instance.CloseUI("LevelPreview");
            }
        }

        /// <summary>
        /// Waits for the cancel animation to finish before removing the loading UI.
        /// </summary>
        private IEnumerator CloseLevelLoadingUI(UILoading loading)
        {
            yield return loading.PlayAnimation("LevelLoading_cancelprepare");
            UIManager.instance.CloseUI("LevelLoading");
        }

        private void OnClickStart()
        {
            int heart_num = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic
                .GetMoney(ECurrencyXType.Currency_Heart);
            // With no hearts, the lives shop opens instead, and the selections and booster stock
            // are left untouched.
            if (heart_num < 1)
            {
                UIManager.instance.OpenUI("BuyLives");
                return;
            }
            
            // The list is cleared first so boosters from an earlier attempt are not included. Each
            // selected booster is then consumed once and recorded in the profile.
            SingletonBase<GlobalProfileData>.GetInstance().BoostersProducts.Clear();
            SingletonBase<GlobalProfileData>.GetInstance().UseBoosters = isSltProps;
            
            // The front product list is fetched again; its order must match the one used in OnShow
            // for index i to mean the same booster.
            List<PBBoostersProduct> frontProducts = BoostersConfigManager.Instance.GetFrontProducts();
            for (var i = 0; i < isSltProps.Length && i < frontProducts.Count; ++i)
            {
                if (isSltProps[i])
                {
                    LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.RemoveBooster(frontProducts[i].id, 1);
                    SingletonBase<GlobalProfileData>.GetInstance().BoostersProducts.Add(frontProducts[i]);
                }
            }
            AppFacade.Instance.GameManager.EnterLevel(_retry);
        }

        /// <summary>
        /// All three slot handlers share one flow. A locked slot shows an unlock message, a slot
        /// with none owned opens the shop for that product, and otherwise the selection toggles. A
        /// purchase does not select the slot; its count refreshes through
        /// HandlePlayerBoostersNumChanged.
        /// </summary>
        private void SelectBooster1()
        {
            LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
            if (_frontProducts == null || _frontProducts.Count < 1)
            {
                return;
            }

            PBBoostersProduct pb = _frontProducts[0];
            int curLevelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            if (pb.unlocked_level > curLevelIdx)
            {
                UIManager.instance.OpenDialogUI("MessageBox", "buyboosters_unlock");
                return;
            }

            uint num = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(pb.id);
            if (num == 0)
            {
                UIManager.instance.OpenUI("BuyBoosters", pb.id);
            }
            else
            {
                TogglePropsWithIdx(0, !isSltProps[0]);
            }
        }

        /// <summary>
        /// Same flow as SelectBooster1, for slot index 1.
        /// </summary>
        private void SelectBooster2()
        {
            LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
            if (_frontProducts == null || _frontProducts.Count < 2)
            {
                return;
            }

            PBBoostersProduct pb = _frontProducts[1];
            int curLevelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            if (pb.unlocked_level > curLevelIdx)
            {
                UIManager.instance.OpenDialogUI("MessageBox", "buyboosters_unlock");
                return;
            }

            uint num = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(pb.id);
            if (num == 0)
            {
                UIManager.instance.OpenUI("BuyBoosters", pb.id);
            }
            else
            {
                TogglePropsWithIdx(1, !isSltProps[1]);
            }
        }

        /// <summary>
        /// Same flow as SelectBooster1, for slot index 2.
        /// </summary>
        private void SelectBooster3()
        {
            LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
            if (_frontProducts == null || _frontProducts.Count < 3)
            {
                return;
            }

            PBBoostersProduct pb = _frontProducts[2];
            int curLevelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            if (pb.unlocked_level > curLevelIdx)
            {
                UIManager.instance.OpenDialogUI("MessageBox", "buyboosters_unlock");
                return;
            }

            uint num = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(pb.id);
            if (num == 0)
            {
                UIManager.instance.OpenUI("BuyBoosters", pb.id);
            }
            else
            {
                TogglePropsWithIdx(2, !isSltProps[2]);
            }
        }

        private void TogglePropsWithIdx(int idx, bool selected)
        {
            // State is stored before the visuals are drawn, so ToggleProps reflects the stored
            // value.
            isSltProps[idx] = selected;
            ToggleProps(idx, isSltProps[idx]);
            isDirty = true;
        }

        /// <summary>
        /// Selecting a slot swaps its count and count background for the selection marks. The plus
        /// sign and lock are not touched, because only unlocked slots with stock reach this method.
        /// </summary>
        private void ToggleProps(int idx, bool select)
        {
            GameObject btnProps = null;

            btnProps = _btnProps[idx];

            if (btnProps != null)
            {
                // has booster and press button again
                btnProps.transform.Find("SpriteNumBg").gameObject.SetActive(!select);
                btnProps.transform.Find("SpriteSelect").gameObject.SetActive(select);
                btnProps.transform.Find("SpriteSelectBg").gameObject.SetActive(select);
                btnProps.transform.Find("TextCount").gameObject.SetActive(!select);
            }
        }

        /// <summary>
        /// Waits for the icon request before showing the slot, so the button appears only with its
        /// texture. This method sets the count text and the plus image's enabled flag, while OnShow
        /// sets the active state of those same objects.
        /// </summary>
        private IEnumerator SetPropsInfo(uint productId, int idx, uint num)
        {
            BoostersConfigManager.IconRequest request =
                BoostersConfigManager.Instance.GetBoostersIcon(productId);
            yield return request;
            
            GameObject btnProps = null;

            btnProps = _btnProps[idx];

            btnProps.SetActive(true);
            Text textNum = btnProps.transform.Find("TextCount").GetComponent<Text>();
            Image spriteAdd = btnProps.transform.Find("SpriteAdd").GetComponent<Image>();
            RawImage spriteIcon = btnProps.transform.Find("SpriteIcon").GetComponent<RawImage>();
            
            spriteIcon.texture = request.Tex;

            if (num > 0)
            {
                textNum.text = num + "";
                spriteAdd.enabled = false;
            }
            else
            {
                textNum.text = string.Empty;
                spriteAdd.enabled = true;
            }
        }

        /// <summary>
        /// Fills the role panel's sprites and writes the two counts as plain integers.
        /// </summary>
        private void SetRoleInfo(string roleName, Sprite roleSprite, Sprite pieceSprite,
            Sprite effectSprite, int pieceNum, int effectNum)
        {
            spriteRole.sprite = roleSprite;
            spritePiece.sprite = pieceSprite;
            spriteEffect.sprite = effectSprite;
            textPieceNum.text = "" + pieceNum;
            textEffectNum.text = "" + effectNum;
        }

        public override void OnShowAnimFinished()
        {
        }

        /// <summary>
        /// Returns every goal icon under the grid to the pool, then detaches them, so the next
        /// LoadTarget starts with an empty grid.
        /// </summary>
        public override void OnClose()
        {
            _spine.SetActive(false);
            var chs = _targetRoot.GetChildren();
            for (var i = 0; i < chs.Length; ++i)
            {
                _targetPool.ReturnObjectToPool("targets", chs[i].gameObject);
            }
            _targetRoot.DetachChildren();
        }
    }
}
