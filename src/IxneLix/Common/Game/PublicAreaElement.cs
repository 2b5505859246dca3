/*
 * A list entry for one public area. Init loads the area's config, shows its icon and name, puts
 * the saved milestone percentage on the slider, looks up a camera focus point, registers the area
 * with each of its public triggers and wires the select button to the caller's callback. Start
 * subscribes to the public-edit-complete event and OnDestroy unsubscribes. PublicComplete ignores
 * events for other areas, adds the finished trigger's milestone to a running target and counts the
 * slider up toward it, hiding the element once it reaches 100. It then records the completion in
 * map logic, unregisters the finished trigger and registers the area again with the triggers still
 * listed for it.
 */
using System;
using System.Collections;
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;

namespace IxneLix.Common.Game
{
    public class PublicAreaElement : MonoBehaviour
    {
        /// <summary>
        /// Set by Init; PublicComplete compares the event's area parameter against it and returns
        /// early on a mismatch.
        /// </summary>
        int areaId;
        public Sprite sprite_Press;
        public Sprite sprite_Normal;
        public Image image_Select;
        public Button select;
        public Image icon;
        public Text area_Text;
        public Slider progress;
        public Text progress_Text;
        public Transform focus;
        /// <summary>
        /// Written only by SelectPublicArea, together with the highlight sprite.
        /// </summary>
        public bool selected = false;

        /// <summary>
        /// The value the slider currently shows; UpdateSlider raises it one point at a time.
        /// </summary>
        int currentMilestone;
        /// <summary>
        /// The accumulated target, so several completions add up even while a count-up is still
        /// running.
        /// </summary>
        int targetMilestone;

        PBPublicAreaConfig config;

        public void Start()
        {

            // The handler is PublicComplete; the matching unregistration is in OnDestroy.
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_PublicEdit_Complete, PublicComplete);
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().UnRegisterEvent((int)NetManagertoLua.GameEventID.E_PublicEdit_Complete, PublicComplete);
        }


        public void Init(int id, Action<PublicAreaElement> onClick)
        {
            areaId = id;
            // The config supplies the icon, name and focus point here, and its id is used later
            // when PublicComplete records the trigger.
            config = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicAreaConfig>(id);
            //设置图标
            MonoBehaviourSingle<UIResMgr>.instance.LoadImage(icon.mainTexture.name, config.icon, a =>
            {
                icon.sprite = a;
            });
            area_Text.text = config.name;
            //读取进度
            currentMilestone = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetPublicAreaMilestone(id);
            // The target starts at the saved progress, so later milestone gains are added on top
            // of it.
            targetMilestone = currentMilestone;
            // An area already at 100 is hidden at once by InitMilestone.
            InitMilestone();
            //设置镜头焦点
            focus = MonoBehaviourSingle<NavigationPointManager>.instance.GetNavPoint(config.focusPoint);
            //监听公共建筑
            RegisterTriggers();
            //注册按钮事件
            select.onClick.AddListener(() => { onClick(this); LuaFramework.Util.PlayEffSound("button_click"); });
            gameObject.SetActive(true);
        }

        void RegisterTriggers()
        {
            //获取公共建筑
            foreach (int triggerId in LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetAreaTriggers(areaId))
            {
                // Trigger ids that have no live public trigger object are skipped.
                var trigger = AppFacade.Instance.BuildingManager.GetPublicTrigger(triggerId);
                if (trigger != null)
                {
                    trigger.RegisterTriggerArea(areaId);
                }
            }
        }

        public void InitMilestone()
        {
            progress.value = currentMilestone;
            // The slider gets the raw percentage, and the label shows it as a whole number, e.g.
            // 35 becomes "35%".
            progress_Text.text = string.Format("{0}%",(currentMilestone).ToString());
            if (currentMilestone >= 100)
            {
                // Deactivating the GameObject also stops any running UpdateSlider coroutine, so
                // counting ends here.
                gameObject.SetActive(false);
            }
        }

        public void UpdateMilestone(int value)
        {
            StartCoroutine(UpdateSlider(value));
        }

        //滑动式更新条格
        public IEnumerator UpdateSlider(int value)
        {
            // Counts up one point every 0.05 s, so going from 40 to 55 takes 15 steps, about 0.75
            // s. A value at or below the current one does nothing, so the bar never moves down.
            while (currentMilestone < value)
            {
                currentMilestone++;
                InitMilestone();
                yield return new WaitForSeconds(0.05f);
            }

        }

        public void SelectPublicArea(bool state)
        {
            selected = state;
            image_Select.sprite = state ? sprite_Press : sprite_Normal;
        }

        public void PublicComplete(ClientEvents.ClientEvent evt)
        {
            int triggerId = evt.GetParameter<int>(0);
            // This local shadows the field; the comparison below uses this.areaId for the
            // element's own area.
            int areaId = evt.GetParameter<int>(1);
            if (areaId != this.areaId)
            {
                return;
            }
            PBPublicTrigger trigger = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicTrigger>(triggerId);
            //获取里程碑数值
            var milestone = trigger.milestone;
            //更新slider
            targetMilestone += milestone;
            // Stops the previous count-up so that only one coroutine is changing currentMilestone.
            StopAllCoroutines();
            UpdateMilestone(targetMilestone);
            if(LogicSingleton<PlayerLogic>.GetInstance().MapLogic.CompletePublicAreaTrigger(config.id, trigger.id))
            {
                //有解锁的东西
            }
            LogicSingleton<PlayerLogic>.GetInstance().MapLogic.ConfirmMapStatus();
            ///更新公共建筑的监听列表
            AppFacade.Instance.BuildingManager.UnregisterPublicTrigger(triggerId);
            MonoBehaviourSingle<MapManager>.GetInstance().ChangePublicTriggerState(true);
            RegisterTriggers();
        }
    }
}
