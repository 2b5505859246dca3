/*
 * A construction-permit panel with two views, chosen by the E_Permit_Show event. Flag 0 opens the
 * signing view: the player draws with SignatureTool, a pencil image follows the stroke, and the
 * scroll view is frozen while drawing. Any other flag shows the finished permit. Confirming a
 * signature stores today's date for the permit in map logic and opens the permit view, which
 * replays the drawn path and then stamps it. Opening from a task instead loads the saved signature
 * texture and stamps it at once. ClosePanel branches on openType: after signing it fires
 * E_Permit_Finish, saves the signature and plays a shrink-and-fly animation; otherwise it just
 * hides the background and the permit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using LuaFramework;
using DG.Tweening;
using ClientEvents = IxneLix.Common.ClientEvents;
using Resource = IxneLix.Common.Resource;

namespace IxneLix.Match3
{
    public class PermitUIPanel : UIPanelBase
    {
        /// <summary>
        /// Shown whenever either view opens; hidden again on close.
        /// </summary>
        public Image bg;//遮罩

        #region 签署许可证
        //签署许可证所需组件
        public GameObject signPanel;//签名面板
        public SignatureTool sign;//签名书写类
        public UITexture signPlanning;//规划图
        public UITexture signBuilding;//建筑图
        public Text signTitle;//标题
        public ScrollRect scroll;//滑动板
        public Transform pencil;//笔
        public Button confirmSign;//确认按钮组件
        public Button resetSign;//取消按钮组件
        public Image confirm;//确认按钮图片
        public Image reset;//取消按钮图片
        #endregion

        #region 许可证展示
        //展示许可证所需组件
        public SignatureTool permitSignature;//许可证签名
        public GameObject permitPanel;//许可证面板
        public UITexture permitPlanning;//规划图
        public UITexture permitBuilding;//建筑图
        public Text permitTitle;//标题
        public Text permitIntro;//介绍文字
        public Text permitDate;//日期（在规划师签名后）
        public Text permitTopDate;//顶部日期（领取后）

        public Image stamp;//许可章
        public Text stampDate;//章上日期文字
        public Image stampMask;//印泥遮罩
        public Color StampColor;

        #endregion
        /// <summary>
        /// Decides how the signature is drawn on the permit and which close path ClosePanel takes.
        /// </summary>
        public enum PermitOpenType
        {
            FromSign,
            FromTask
        }

        PBPermit permit;
        /// <summary>
        /// Set by InitPermit and read by ClosePanel; it is FromSign until a permit has been shown.
        /// </summary>
        PermitOpenType openType;
        public Transform closePos;
        /// <summary>
        /// The scroll content's starting position, captured in Awake and restored by InitSign, so
        /// every signing starts from the same scroll offset.
        /// </summary>
        Vector3 contentPos;

        protected override void Awake()
        {
            base.Awake();

            //初始化签名区
            sign.RegisterCallback(() => {
                scroll.enabled = false;
                SetButtonImage(true);
                PickPencil();
            }, () => {
                scroll.enabled = true;
                DropPencil();
            }, (a) => MovePencil(a)
            );
            contentPos = scroll.content.localPosition;
            resetSign.onClick.AddListener(ResetSign);
            confirmSign.onClick.AddListener(ConfirmSign);

            //注册事件
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Permit_Show, HandleOpen);
        }

        protected override void Start()
        {
            base.Start();
        }

        void HandleOpen(ClientEvents.ClientEvent evt)
        {
            int flag = evt.GetParameter<int>(0);
            int id = evt.GetParameter<int>(1);
            // Only 0 opens the signing view; every other flag opens the finished permit as
            // FromTask.
            if (flag == 0)
            {
                //打开签名界面
                OpenSignPanel(id);
            }
            else
            {
                //打开许可证界面
                OpenPermitPanel(id, PermitOpenType.FromTask);
            }
        }
        #region 签署许可
        void InitSign()
        {
            LuaFramework.Util.PlayEffSound("construction_permit_open");
            // Re-centres the sign panel and restores the saved scroll offset before the panel is
            // shown.
            signPanel.transform.localPosition = (Vector3.zero);
            scroll.content.localPosition = contentPos;
            // Hides the game view's UI with its close animation and pushes a LockCamera event.
            MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(true);
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.LockCamera,false,0,true);
            signPlanning.SetTexture(permit.firstTex);
            signBuilding.SetTexture(permit.secondTex);
            signTitle.text = permit.areaName;
            signPanel.SetActive(true);
            // Clears any previous signature and disables confirm and reset until drawing starts
            // again.
            ResetSign();
            bg.gameObject.SetActive(true);
        }
        #endregion

        #region 显示许可证
        void InitPermit(PermitOpenType type)
        {
            openType = type;
            permitPlanning.SetTexture(permit.firstTex);
            permitBuilding.SetTexture(permit.secondTex);
            permitTitle.text = permit.areaName;
            permitIntro.text = permit.intro;
            permitDate.text = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetPermitData(permit.id).date;
            // Both dates come from the stored permit record; the top copy swaps slashes for dots,
            // so the yyyy/MM/dd text written by ConfirmSign shows as yyyy.MM.dd.
            permitTopDate.text = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetPermitData(permit.id).date.Replace('/', '.');
            bg.gameObject.SetActive(true);

            switch (openType)
            {
                case PermitOpenType.FromTask:
                    SetPermitSign();
                    break;
                case PermitOpenType.FromSign:
                    // FromSign replays sign.UVPath, the path just drawn; FromTask passes null, so
                    // the saved texture is used instead.
                    SetPermitSign(sign.UVPath);
                    break;
            }
        }

        void SetPermitSign(List<Vector2> path = null)
        {
			// Scale and position are restored because CloseAnim shrinks the panel to 0 and moves
			// it to closePos.
			permitPanel.transform.localScale = Vector3.one;
            permitPanel.transform.localPosition = Vector3.zero;
            m_CloseButton.gameObject.SetActive(true);
            permitPanel.SetActive(true);
            permitSignature.ResetImmediately();

            // All three stamp parts start fully transparent so that Stamp can fade them in.
            stamp.color = new Color(stamp.color.r,stamp.color.g,stamp.color.b,0);
            stampDate.color = new Color(stampDate.color.r,stampDate.color.g,stampDate.color.b,0);
            stampMask.color = new Color(stampMask.color.r,stampMask.color.g,stampMask.color.b,0);
            if (path == null)
            {
                // With no path to replay, the stamp appears at once and the signature loads from
                // the texture saved under the area name.
                Stamp(true);
                permitSignature.LoadSelfTexture(permit.areaName, this);
            }
            else
            {
                // Simulate redraws the path; Stamp(false) is its callback, so the stamp fades in
                // with its sound after the signature.
                StartCoroutine(permitSignature.Simulate(path, () => Stamp(false)));
            }
        }

        void Stamp(bool immediate)
        {
            if (immediate)
            {
                // A zero-duration fade sets alpha straight to 1.
                stamp.DOFade(1, 0);
                stampDate.DOFade(1, 0);
                stampMask.DOFade(1, 0);
            }
            else
            {
                LuaFramework.Util.PlayEffSound("construction_permit_stamp");
                stamp.DOFade(1, 0.2f);
                stampDate.DOFade(1, 0.2f);
                stampMask.DOFade(1, 0.2f);
            }
        }
        #endregion

        void OpenSignPanel(int id)
        {
            // The config is fetched only when nothing is cached or the id has changed; otherwise
            // the cached permit is reused.
            if (permit == null || permit.id != id)
            {
                permit = AppFacade.Instance.gameConfigManager.GetISheetById<PBPermit>(id);
            }
            LuaFramework.Util.PlayEffSound("construction_permit_open");
            InitSign();
        }

        void OpenPermitPanel(int id,PermitOpenType type)
        {
            if (permit == null || permit.id != id)
            {
                permit = AppFacade.Instance.gameConfigManager.GetISheetById<PBPermit>(id);
            }
            InitPermit(type);
        }

        void SetButtonImage(bool state)
        {
            // Both buttons become clickable only when state is true, and their sprites switch
            // between the selected and normal variants to match.
            confirmSign.interactable = state;
            resetSign.interactable = state;
            MonoBehaviourSingle<Resource.UIResMgr>.instance.LoadImage(confirm.mainTexture.name, state ? "task_oken_selected" : "task_oken_normal", a =>
            {
                confirm.sprite = a;
            });
            MonoBehaviourSingle<Resource.UIResMgr>.instance.LoadImage(reset.mainTexture.name, state ? "task_return_selected" : "task_return_normal", a =>
            {
                reset.sprite = a;
            });
        }

        void ResetSign()
        {
            sign.ResetSignature();
            SetButtonImage(false);
        }

        void DropPencil()
        {
            // Tilts the pencil to -20 degrees over 0.5 s; PickPencil snaps it back upright
            // instantly.
            pencil.DORotate(new Vector3(0, 0, -20), 0.5f, RotateMode.Fast);
        }

        void PickPencil()
        {
            pencil.eulerAngles = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// 确认签署许可证
        /// </summary>
        void ConfirmSign()
        {
            // The date is stored as yyyy/MM/dd, the format InitPermit reads back and converts for
            // the top date.
            LogicSingleton<PlayerLogic>.GetInstance().MapLogic.AddPermitData(permit.id, DateTime.Now.ToString("yyyy/MM/dd"));
            signPanel.SetActive(false);
            // Opening as FromSign makes the permit replay the drawn path and makes ClosePanel save
            // the signature.
            InitPermit(PermitOpenType.FromSign);
        }

        public override void ClosePanel()
        {
            LuaFramework.Util.PlayEffSound("UI_move_out");
            switch (openType)
            {
                case PermitOpenType.FromSign:
                    ClosePanelFromSign();
                    break;
                case PermitOpenType.FromTask:
                    bg.gameObject.SetActive(false);
                    permitPanel.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// 保存签名，关闭动画
        /// </summary>
        void ClosePanelFromSign()
        {
            // The finish event is pushed before the texture is saved and the close animation
            // starts.
            MonoBehaviourSingle<ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Permit_Finish, false);
            // Saved under the area name, the same key LoadSelfTexture uses when the permit is
            // opened FromTask.
            sign.SaveTexture(permit.areaName);
            StartCoroutine(CloseAnim());
        }

        IEnumerator CloseAnim()
        {
            m_CloseButton.gameObject.SetActive(false);
            // The shrink and the background fade both run for 0.5 s; the background deactivates
            // when its fade completes.
            permitPanel.transform.DOScale(0, 0.5f);
            bg.DOColor(Color.clear, 0.5f).OnComplete(() => bg.gameObject.SetActive(false));
            yield return new WaitForSeconds(0.3f);
            // Starts 0.3 s in, while the shrink is still running; the panel flies to closePos over
            // 0.7 s and deactivates when it arrives.
            permitPanel.transform.DOMove(closePos.position, 0.7f).OnComplete(() => permitPanel.SetActive(false));
            // Alpha is reset at once, so the next SetPermitSign starts from transparent stamps.
            stamp.DOFade(0, 0);
            stampDate.DOFade(0, 0);
            stampMask.DOFade(0, 0);
        }

        void MovePencil(Vector2 pos)
        {
            pencil.position = pos;
        }
    }
}
