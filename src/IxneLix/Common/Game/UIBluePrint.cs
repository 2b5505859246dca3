/*
 * Runs the blueprint panel. When the panel is shown and the player has a pending new-blueprint
 * event, that event's int_param1 picks the area config, which fills the curtain texture and name.
 * Opening runs a coroutine that drops the curtain, points the camera at the area, swaps the
 * visible UI and then raises the curtain into blueprint map mode. Choosing an item through
 * SetBluePrintItem keeps the selected BluePrint and fills the description. Closing turns map
 * blueprint mode off, deselects the item and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using DG.Tweening;

namespace IxneLix.Common.Game
{
    public class UIBluePrint : UIBase
    {
        //动画
        private Animation animation;

        //事件
        public Button btn_open;
        public Button btn_close;
        public Transform curtain;
        public GameObject description;
        public GameObject notSelected;
        public Text text_curtainName;
        public Text text_descriptionName;
        public Text text_description;
        public UITexture bluePrint;

        //蓝图区域
        public Image area;
        /// <summary>
        /// Set by SetBluePrintArea. InitCurtain reads it, and EnterBluePrint reads its focusId, so
        /// EnterBluePrint needs an area to have been set first.
        /// </summary>
        PBBluePrintAreaConfig areaConfig;

        //蓝图物件
        PBBluePrintItemConfig itemConfig;

        /// <summary>
        /// The item whose bubble is selected. SetBluePrintItem swaps it and deselects the previous
        /// one, and CloseBluePrint deselects it and clears it.
        /// </summary>
        BluePrint currentBluePrint;

        public override void OnInit()
        {
            // Fetched once here; both the open and close coroutines play their clips on this
            // component.
            animation = GetComponent<Animation>();
            btn_open.onClick.AddListener(OpenBluePrint);
            btn_close.onClick.AddListener(CloseBluePrint);
        }

        public override void OnShow(params object[] param)
        {
            // The area is replaced only when such an event exists; otherwise the area set earlier
            // stays in use.
            if(LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType.PE_NewBluePrint))
            {
                var sheetId = LogicSingleton<PlayerLogic>.GetInstance().EventLogic.GetPlayerFirstEventByType(EPlayerEventType.PE_NewBluePrint, false).int_param1;
                this.SetBluePrintArea(AppFacade.Instance.gameConfigManager.GetISheetById<PBBluePrintAreaConfig>(sheetId));
            }

            // Each show resets the buttons, because OpenBluePrint disables btn_open and
            // EnterBluePrint hides it.
            btn_close.gameObject.SetActive(false);
            btn_open.gameObject.SetActive(true);
            btn_open.interactable = true;
        }

        public override IEnumerator PlayOpenAnim()
        {
            yield return YieldPlayAnimation(animation, "BluePrint_Open");
        }

        public override IEnumerator PlayCloseAnim()
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            yield return YieldPlayAnimation(animation, "BluePrint_Close");
        }

        public override void OnShowAnimFinished()
        {
        }
        public override void OnClose()
        {
        }

        public void OpenBluePrint()
        {
            // Disabled at once so a second click cannot start another transition while the first
            // coroutine runs.
            btn_open.interactable = false;
            StartCoroutine(EnterBluePrint());
        }

        IEnumerator EnterBluePrint()
        {
            LuaFramework.Util.PlayEffSound("transition_curtain");
            MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayTopClose(true);
            // The curtain drops to local y 0 over one second, and the one-second wait lets the
            // camera and UI changes below happen while it is down.
            curtain.DOLocalMoveY(0, 1.0f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.0f);

            // The camera moves only when a navigation point exists for focusId; otherwise it stays
            // where it is.
            var trans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(areaConfig.focusId);
            if (trans != null)
            {
                MonoBehaviourSingle<CameraController>.GetInstance().MoveToPos(trans.position, true);
            }
            notSelected.SetActive(true);
            description.SetActive(false);
            // Puts the description back at local y -390 before any item is picked.
            description.transform.localPosition = new Vector3(0f, -390f, 0f);
            // A TaskUIPanel must be in the scene here, since the result is used without a null
            // check.
            GameObject.FindObjectOfType<TaskUIPanel>().gameObject.SetActive(false);
            btn_open.gameObject.SetActive(false);
            MonoBehaviourSingle<CameraController>.instance.LockCamera(false);

            btn_close.gameObject.SetActive(true);
            // After one more second the curtain rises to y 1200 with InBack, and blueprint map
            // mode turns on as it starts moving.
            yield return new WaitForSeconds(1.0f);
            LuaFramework.Util.PlayEffSound("transition_curtain");
            curtain.DOLocalMoveY(1200, 1.0f).SetEase(Ease.InBack);

            MonoBehaviourSingle<MapManager>.GetInstance().ChangeBluePrintState(true);
        }

        public void CloseBluePrint()
        {
            // Map mode and the item selection are reset right away, but the placeholder and
            // description are hidden only in the close callback, once the panel has finished
            // closing.
            MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(false);

            MonoBehaviourSingle<MapManager>.GetInstance().ChangeBluePrintState(false);

            if(currentBluePrint != null)
            {
                currentBluePrint.OnSelectBubble(false);
                currentBluePrint = null;
            }

            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_bluePrintPanel", () =>
            {
                notSelected.SetActive(false);
                description.SetActive(false);
            });
        }

        public void SetBluePrintArea(PBBluePrintAreaConfig config)
        {
            areaConfig = config;
            InitCurtain();
        }

        /// <summary>
        /// Client-event overload: the close sound always plays, but the panel closes only when the
        /// event's first parameter is true.
        /// </summary>
        public void CloseBluePrint(ClientEvents.ClientEvent evt)
        {
            LuaFramework.Util.PlayEffSound("panel_close");
            bool clear = evt.GetParameter<bool>(0);
            if (clear)
            {
                MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_bluePrintPanel");
            }
        }

        public void InitCurtain()
        {
            bluePrint.SetTexture(areaConfig.texName);
            text_curtainName.text = areaConfig.areaName;
        }

        /// <summary>
        /// Picking the item that is already current returns early and leaves the description as it
        /// is. Picking a different item deselects the old bubble before the new one is stored.
        /// </summary>
        public void SetBluePrintItem(PBBluePrintItemConfig config, BluePrint print)
        {
            if(currentBluePrint != null)
            {
                if(currentBluePrint != print)
                {
                    currentBluePrint.OnSelectBubble(false);
                }
                else
                {
                    return;
                }
            }
            currentBluePrint = print;
            if (notSelected.activeSelf)
            {
                notSelected.SetActive(false);
            }
            if(!description.activeSelf)
            {
                description.SetActive(true);
            }
            itemConfig = config;
            InitDescription();
        }

        public void InitDescription()
        {
            // The icon loads asynchronously, while the texts below change at once. A null sprite
            // keeps the previous icon, so the new name can show beside the old image.
            MonoBehaviourSingle<Common.Resource.UIResMgr>.GetInstance().LoadImage(area.mainTexture.name, itemConfig.iconName, (sprite) =>
            {
                if(sprite != null)
                {
                    area.sprite = sprite;
                }
            });
            text_descriptionName.text = itemConfig.areaName;
            text_description.text = itemConfig.areaDescription;
        }
    }
}
