/*
 * Drives the in-level HUD held by a GamePanel. Init wires the three buttons, shows the step count
 * and clones the panel's goal template once per collection goal. Only in the E_Game play state
 * does it also set up the two hammer slots, the level number and the finish-level button. After
 * that, events keep the HUD current: step changes rewrite the counter, collections update a goal
 * widget one second later, booster quantity changes refresh the hammer counts, and the
 * end-of-level goal check disables the buttons. Clicks go through OnClick, and Destroy drops the
 * booster subscription made in Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LuaFramework;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;

namespace IxneLix.Common.Game.UI
{
    public class GameCtrl : Controller
    {
        /// <summary>
        /// Booster product ids used both for config lookups of the unlock level and for inventory
        /// quantity queries and change events.
        /// </summary>
        private const uint LightHammerProductId = 31u;
        private const uint HeavyHammerProductId = 32u;

        /// <summary>
        /// Goal widgets keyed by chip id, with one entry per collection goal; Init fills it and
        /// SetTarget and GetTargetPos read it.
        /// </summary>
        private Dictionary<uint, LevelGoalItemPanel> dictTarget = new Dictionary<uint, LevelGoalItemPanel>();
        private GamePanel panel;

        /// <summary>
        /// Expects the panel to be a GamePanel, because the as-cast yields null for any other Panel
        /// and the first listener line then throws. Each call adds the listeners and goal clones
        /// again.
        /// </summary>
        public void Init(Panel panel, LevelGoal levelGoal)
        {
            this.panel = panel as GamePanel;

            // The listeners only forward a ButtonCell id; all checks on input, lock state and
            // stock happen in OnClick.
            this.panel.btnHeavyHammer.onClick.AddListener(delegate
            {
                this.OnClick((int)ButtonCell.HeavyHammer, null);
            });
            this.panel.btnLightHammer.onClick.AddListener(delegate
            {
                this.OnClick((int)ButtonCell.LightHammer, null);
            });
            this.panel.btnSetting.onClick.AddListener(delegate
            {
                this.OnClick((int)ButtonCell.Setting, null);
            });
            // Booster slots, level text and the finish button are set up only in the E_Game state.
            // In other states they keep whatever the prefab shows, and OnClick skips the stock
            // checks.
            if (GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
            {
                int current_level = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
                LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.HandlePlayerBoostersNumChanged += HandlePlayerBoostersNumChanged;
                //LightHammer
                var lightHammerInfo = BoostersConfigManager.Instance.GetProduct(LightHammerProductId);
                // A hammer is unlocked once the player's current level reaches the configured
                // unlocked_level. For example, with unlocked_level 8 it is usable from level 8 on,
                // and level 7 shows the lock background.
                if (lightHammerInfo.unlocked_level <= current_level)
                {
                    uint lightHammerNum = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(LightHammerProductId);
                    this.panel.textLightHammerNumber.text = lightHammerNum.ToString();
                    // Exactly one of the count text and the add badge is visible: a quantity of 0
                    // shows the add badge, and 3 shows the text "3".
                    this.panel.textLightHammerNumber.gameObject.SetActive(lightHammerNum == 0 ? false : true);
                    this.panel.addLightHammerObj.gameObject.SetActive(lightHammerNum == 0 ? true : false);
                    this.panel.objIcon1.SetActive(true);
                    this.panel.objNumberBg1.SetActive(true);
                    this.panel.objLockBg1.SetActive(false);
                }
                else
                {
                    this.panel.textLightHammerNumber.gameObject.SetActive(false);
                    this.panel.addLightHammerObj.gameObject.SetActive(false);
                    this.panel.objIcon1.SetActive(false);
                    this.panel.objNumberBg1.SetActive(false);
                    this.panel.objLockBg1.SetActive(true);
                }
                //HeavyHammer
                var heavyHammerInfo = BoostersConfigManager.Instance.GetProduct(HeavyHammerProductId);
                if (heavyHammerInfo.unlocked_level <= current_level)
                {
                    uint heavyHammerNum = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(HeavyHammerProductId);
                    this.panel.textHeavyHammerNumber.text = heavyHammerNum.ToString();
                    this.panel.textHeavyHammerNumber.gameObject.SetActive(heavyHammerNum == 0 ? false : true);
                    this.panel.addHeavyHammerObj.gameObject.SetActive(heavyHammerNum == 0 ? true : false);
                    this.panel.objIcon2.SetActive(true);
                    this.panel.objNumberBg2.SetActive(true);
                    this.panel.objLockBg2.SetActive(false);
                }
                else
                {
                    this.panel.textHeavyHammerNumber.gameObject.SetActive(false);
                    this.panel.addHeavyHammerObj.gameObject.SetActive(false);
                    this.panel.objIcon2.SetActive(false);
                    this.panel.objNumberBg2.SetActive(false);
                    this.panel.objLockBg2.SetActive(true);
                }
                // Clears every level goal and sets the FSM manager's NeedCheckWaitToExecuteMatch
                // flag. This listener does not go through OnClick, so the input-disable checks do
                // not apply to it.
                this.panel.btnFinishLevel.onClick.AddListener(()=> 
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.ClearGoals();
                    SingletonDestroyOnLoad<FSMManager>.Inst.NeedCheckWaitToExecuteMatch = true;
                });
                this.panel.textLevel.text = current_level.ToString();
            }

            // The separator line shows only when there are two or more goals.
            this.panel.imageLine.enabled = levelGoal.GoalCount > 1;
            this.panel.textStep.text = levelGoal.LeftSteps.ToString();
            // Called once per collection goal with its chip id and required count. For chip 5 the
            // clone is named "Item5" and sits beside the template under the same parent.
            levelGoal.GetCollectionGoal((uint chipId, uint count) =>
            {
                var itemGameObj=GameObject.Instantiate(this.panel.targetTemplate.gameObject, this.panel.targetTemplate.transform.parent);
                itemGameObj.name = "Item" + chipId.ToString();
                itemGameObj.SetActive(true);
                LevelGoalItemPanel target = itemGameObj.GetComponent<LevelGoalItemPanel>();
                // Dictionary.Add throws on a repeated chip id, so each collection goal must use a
                // distinct chip.
                dictTarget.Add(chipId, target);
                string path=LuaHelper.GetNetManager().GetChipNameById((int)chipId);
                // The sprite is assigned inside the load callback, so the icon may keep the
                // template image until loading completes.
                MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(target.icon.mainTexture.name, path, (s) => { target.icon.sprite = s; });
                target.text.text = count.ToString();
                target.check.enabled = false;
            });
            // Buttons start enabled; OnEndingCheckGoals turns them off again when the level's
            // ending goal check fires.
            SetInteractable(true);
            levelGoal.OnStepChange += OnStepChange;
            levelGoal.OnCollect += OnCollect;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnEndingCheckGoals += OnEndingCheckGoals;
        }
        static UnityEngine.Events.UnityAction fyx;
        /// <summary>
        /// Removes the booster-quantity handler, which Init adds only in the E_Game state.
        /// </summary>
        public void Destroy()
        {
            if (GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
            {
                LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.HandlePlayerBoostersNumChanged -= HandlePlayerBoostersNumChanged;
            }
        }
        /// <summary>
        /// Updates only the matching hammer slot and ignores any other product id. Unlock state is
        /// not rechecked here, and quantity is unsigned, so &lt;= 0 holds only for zero.
        /// </summary>
        private void HandlePlayerBoostersNumChanged(UInt32 boosterProductid, UInt32 quantity)
        {
            if (boosterProductid == LightHammerProductId)
            {
                this.panel.textLightHammerNumber.text = quantity.ToString();
                this.panel.textLightHammerNumber.gameObject.SetActive(quantity <= 0 ? false : true);
                this.panel.addLightHammerObj.gameObject.SetActive(quantity <= 0 ? true : false);
            }
            else if (boosterProductid == HeavyHammerProductId)
            {
                this.panel.textHeavyHammerNumber.text = quantity.ToString();
                this.panel.textHeavyHammerNumber.gameObject.SetActive(quantity <= 0 ? false : true);
                this.panel.addHeavyHammerObj.gameObject.SetActive(quantity <= 0 ? true : false);
            }
        }
        private void OnEndingCheckGoals()
        {
            SetInteractable(false);
        }
        /// <summary>
        /// Defers the widget update by one second through LeanTween. Chip id and count travel as a
        /// boxed object array and are unboxed back to uint, so the array must keep that order and
        /// type.
        /// </summary>
        private void OnCollect(uint chipId, uint count)
        {
            LeanTween.delayedCall(1, (object x) => {
                object[] value = (object[])x;
                SetTarget((uint)value[0], (uint)value[1]);
            }).setOnCompleteParam(new object[] { chipId, count });
        }
        private void OnStepChange(uint num)
        {
            this.panel.textStep.text = num.ToString();
        }
        /// <summary>
        /// Ignores all clicks while the UI manager or the chess board has input disabled.
        /// </summary>
        private void OnClick(int id, object param)
        {
            if (MonoBehaviourSingle<UIManager>.instance.DisableInput || SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.DisableInput)
            {
                return;
            }

            switch (id)
            {

                case (int)ButtonCell.HeavyHammer:
                    // Stock and lock checks run only in E_Game; in other play states the hammer is
                    // armed directly.
                    if (GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
                    {
                        int current_level = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
                        var heavyHammerInfo = BoostersConfigManager.Instance.GetProduct(HeavyHammerProductId);
                        if (heavyHammerInfo.unlocked_level <= current_level)
                        {
                            uint heavyHammerNum = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(HeavyHammerProductId);
                            // An unlocked hammer with no stock opens the BuyBoosters UI for this
                            // product instead of being armed.
                            if (heavyHammerNum <= 0)
                            {
                                MonoBehaviourSingle<UIManager>.instance.OpenUI("BuyBoosters", HeavyHammerProductId);
                                return;
                            }
                        }
                        else
                        {
                            // A locked hammer shows the unlock message box and nothing is armed.
                            MonoBehaviourSingle<UIManager>.instance.OpenDialogUI("MessageBox", "buyboosters_unlock");
                            return;
                        }
                    }
                    LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
                    var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
                    chessBoard.ClearSelectedPos();
                    chessBoard.SetSelectedBooster(eBoosterType.HeavyHammer);
                    break;
                case (int)ButtonCell.LightHammer://使用锤子
                    if (GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
                    {
                        int current_level = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
                        var lightHammerInfo = BoostersConfigManager.Instance.GetProduct(LightHammerProductId);
                        if (lightHammerInfo.unlocked_level <= current_level)
                        {
                            uint lightHammerNum = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.GetBoosterQuantity(LightHammerProductId);
                            if (lightHammerNum <= 0)
                            {
                                MonoBehaviourSingle<UIManager>.instance.OpenUI("BuyBoosters", LightHammerProductId);
                                return;
                            }
                        }
                        else
                        {
                            MonoBehaviourSingle<UIManager>.instance.OpenDialogUI("MessageBox", "buyboosters_unlock");
                            return;
                        }
                    }
                    LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
                    var chessBoard2 = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
                    chessBoard2.ClearSelectedPos();
                    // The light hammer maps to eBoosterType.Hammer.
                    chessBoard2.SetSelectedBooster(eBoosterType.Hammer);
                    break;

                case (int)ButtonCell.Setting:
                    LuaFramework.Util.PlayEffSound("ui_click");
                    MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelPause");
                    break;
            }
        }

        /// <summary>
        /// Unknown chip ids are ignored. A count of 0 replaces the number with an animated check,
        /// and any other count just rewrites the number.
        /// </summary>
        public void SetTarget(uint chipId, uint count)
        {
            LevelGoalItemPanel target = null;
            if (this.dictTarget.TryGetValue(chipId, out target))
            {
                if (count <= 0)
                {
                    target.text.text = string.Empty;
                    target.check.enabled = true;
                    target.check.fillAmount = 0;
                    // Fills the check from empty to full over 0.6 seconds with an InSine ease.
                    target.check.DOFillAmount(1, 0.6f).SetEase(Ease.InSine);
                }
                else
                {
                    target.text.text = count.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the world position of a goal's icon, or Vector3.zero when the chip has no goal
        /// widget. Callers cannot tell that case apart from an icon at the origin.
        /// </summary>
        public Vector3 GetTargetPos(uint chipId)
        {
            LevelGoalItemPanel target = null;
            if (this.dictTarget.TryGetValue(chipId, out target))
            {
                return target.icon.transform.position;
            }
            return Vector3.zero;
        }

        public Vector3 GetStepPos()
        {
            return this.panel.textStep.transform.position;
        }

        /// <summary>
        /// Toggles both hammers and the setting button together; the finish-level button is not
        /// affected.
        /// </summary>
        public void SetInteractable(bool value)
        {
            this.panel.btnHeavyHammer.interactable = value;
            this.panel.btnLightHammer.interactable = value;
            this.panel.btnSetting.interactable = value;
        }

        /// <summary>
        /// Values start at 1: HeavyHammer is 1, LightHammer 2 and Setting 3. OnClick switches on
        /// these values as ints.
        /// </summary>
        public enum ButtonCell
        {
            HeavyHammer = 1,
            LightHammer,
            Setting,
        }
    }
}
