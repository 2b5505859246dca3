/*
 * Shows a speech bubble over a scene point in one of two forms: a text dialogue bubble with a
 * loaded background sprite, or a plain image bubble. Each form pops in and out with short scale
 * tweens. ShowBubble and CloseBubble each start a coroutine that first waits for the other's
 * latest coroutine. A close issued right after a show therefore lets the show finish, and a show
 * waits out a pending close before enabling the bubble again. SetBubblePos moves the form shown
 * last: LimitPos maps a screen point into canvas space, keeps the bubble inside the canvas, and
 * passes the point to SetArrowPos, which slides and flips the arrow toward it. OnInit must run
 * first, since it records the arrow's resting position and finds the camera used for the local
 * conversion.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using IxneLix.Common.Resource;

namespace IxneLix.Common.Game
{
    public class UIBubble : UIBase
    {
        //对话气泡
        public Camera guiCam;
        public Transform Panel;
        public Text text_Dialogue;
        public Image image_Dialogue;
        public Transform arrow;

        //表情
        public Image image_Default;

        /// <summary>
        /// The arrow's local position, captured in OnInit; SetArrowPos uses its x as the left/right
        /// pivot and its y as the resting height.
        /// </summary>
        private Vector3 defaultPos;
        private Vector3 defaultEuler;

        public enum BubbleType
        {
            Dialogue,
            Image
        }
        /// <summary>
        /// Set when a show coroutine reaches its switch, not when ShowBubble is called, so
        /// SetBubblePos called during the first 0.1 s still moves the previous form.
        /// </summary>
        BubbleType currentType;

        private float screen_Width;
        private float screen_Height;

        //限制气泡不超出边界
        private float limitRange = 10f;

        //箭头偏移量
        private float limit_x = 40f;
        /// <summary>
        /// The arrow is kept this far in from the dialogue image's left and right edges.
        /// </summary>
        private float limit_y = 40f;

        Coroutine closeBubbleCoroutine;
        Coroutine showBubbleCoroutine;

        public void ShowBubble(BubbleType type, string content, string bg = "1")
        {
            showBubbleCoroutine = StartCoroutine(BubbleShowCoroutine(type, content, bg));
        }

        IEnumerator BubbleShowCoroutine(BubbleType type, string content, string bg = "1")
        {
            // Captured before the delay so this show waits on the close that was pending when it
            // started; a null handle just yields one frame.
            Coroutine pendingClose = closeBubbleCoroutine;
            yield return new WaitForSeconds(0.1f);

            yield return pendingClose;

            switch (type)
            {
                case BubbleType.Dialogue:
                    LuaFramework.Util.PlayEffSound("story_talking_bubble");
                    currentType = BubbleType.Dialogue;
                    image_Dialogue.gameObject.SetActive(true);
                    image_Default.gameObject.SetActive(false);
                    image_Dialogue.transform.DOKill();
                    // Pops the bubble from zero to full scale over 0.1 s; DOKill first stops any
                    // close tween that is still shrinking it.
                    image_Dialogue.transform.DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);

                    // The sprite arrives through a callback, so the text can appear before the
                    // background changes.
                    MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(image_Dialogue.mainTexture.name, bg, (a) =>
                    {
                        image_Dialogue.sprite = a;
                    });
                    text_Dialogue.text = content;
                    break;
                case BubbleType.Image:
                    currentType = BubbleType.Image;
                    image_Default.gameObject.SetActive(true);
                    image_Dialogue.gameObject.SetActive(false);
                    image_Default.transform.DOKill();
                    // The image form grows only to half scale.
                    image_Default.transform.DOScale(0.5f, 0.1f).ChangeStartValue(Vector3.zero);
                    break;
                default:
                    break;
            }

        }

        //更改气泡枢纽的位置
        public void SetBubblePos(Vector2 pos)
        {
            switch (currentType)
            {
                case BubbleType.Dialogue:
                    LimitPos(image_Dialogue.rectTransform, pos);
                    break;
                case BubbleType.Image:
                    LimitPos(image_Default.rectTransform, pos);
                    break;
                default:
                    break;
            }
        }

        //关闭气泡
        public void CloseBubble()
        {
            closeBubbleCoroutine = StartCoroutine(BubbleCloseCoroutine());
        }

        IEnumerator BubbleCloseCoroutine()
        {
            // Lets a show still in its delay finish first, so a late pop-in does not undo the
            // close tween.
            yield return showBubbleCoroutine;
            image_Default.transform.DOKill();
            image_Dialogue.transform.DOKill();
            image_Dialogue.transform.DOScale(0, 0.1f);
            image_Default.transform.DOScale(0, 0.1f);
            // Waits slightly longer than the 0.1 s shrink, so the objects are hidden only after
            // they reach zero scale.
            yield return new WaitForSeconds(0.12f);
            image_Default.gameObject.SetActive(false);
            image_Dialogue.gameObject.SetActive(false);
        }

        #region 位置处理
        public void LimitPos(RectTransform trans, Vector2 pos)
        {
            float rateX = pos.x / Screen.width;
            float rateY = pos.y / Screen.height;
            // Scales the screen point by its fraction of the screen; for example, x 540 on a
            // 1080-wide screen with a 720-wide canvas gives 360.
            Vector2 newPos = new Vector2(CanvasScale.Canvas_Width * rateX, CanvasScale.Canvas_Height * rateY);
            // Half the bubble width plus the 10-unit margin; a 300-wide bubble gives 160, so x is
            // held within 160 and canvas width minus 160.
            float offset_x = trans.sizeDelta.x / 2 + limitRange;

            Vector2 _posLocal = Vector2.zero;
            //不允许超过屏幕x轴两边，则限制在其最大值内
            if (newPos.x < offset_x)
            {
                newPos.x = offset_x;
            }
            else if (newPos.x > CanvasScale.Canvas_Width - offset_x)
            {
                newPos.x = CanvasScale.Canvas_Width - offset_x;
            }

            // Vertically the bubble is held between 10 units above the bottom and its full height
            // plus 10 below the top.
            if (newPos.y < limitRange)
            {
                newPos.y = limitRange;
            }
            else if (newPos.y > CanvasScale.Canvas_Height - trans.sizeDelta.y - limitRange)
            {
                newPos.y = CanvasScale.Canvas_Height - trans.sizeDelta.y - limitRange;
            }

            //setPosition
            trans.localPosition = newPos;
            //设置箭头

            RectTransformUtility.ScreenPointToLocalPointInRectangle(image_Dialogue.rectTransform, pos, guiCam, out _posLocal);

            SetArrowPos(_posLocal);
        }

        void SetArrowPos(Vector2 offset)
        {
            Vector3 arrowRotation;

            Vector3 arrowPos = new Vector3(offset.x + defaultPos.x, offset.y);
            // Left of the arrow's resting x, the arrow is mirrored about y and stopped 40 units in
            // from the left edge; a 300-wide image gives a minimum x of −110.
            if (offset.x < defaultPos.x)
            {
                arrowRotation = new Vector3(0, 180f, 0);

                if (arrowPos.x < -image_Dialogue.rectTransform.sizeDelta.x / 2 + limit_x)
                {
                    arrowPos.x = -image_Dialogue.rectTransform.sizeDelta.x / 2 + limit_x;
                }
            }
            else
            {
                arrowRotation = Vector3.zero;
                if (arrowPos.x > image_Dialogue.rectTransform.sizeDelta.x / 2 - limit_x)
                {
                    arrowPos.x = image_Dialogue.rectTransform.sizeDelta.x / 2 - limit_x;
                }
            }

            // A target above the image's height flips the arrow upside down and caps its y at the
            // height minus the resting y.
            if (offset.y > image_Dialogue.rectTransform.sizeDelta.y)
            {
                arrowRotation = new Vector3(180, arrowRotation.y, 0);
                if (arrowPos.y > image_Dialogue.rectTransform.sizeDelta.y - defaultPos.y)
                {
                    arrowPos.y = image_Dialogue.rectTransform.sizeDelta.y - defaultPos.y;
                }
            }
            else if (offset.y < 0)
            {
                arrowRotation = new Vector3(0, arrowRotation.y, 0);
                // Here arrowPos.y equals offset.y, which is negative, so the arrow returns to its
                // resting height.
                if (arrowPos.y < 0)
                {
                    arrowPos.y = defaultPos.y;
                }
            }
            else
            {
                arrowPos.y = defaultPos.y;
            }

            arrow.localPosition = arrowPos;
            arrow.localEulerAngles = arrowRotation;
        }
        #endregion

        #region near
        public override void OnClose()
        {
        }

        public override void OnInit()
        {
            screen_Height = Screen.height;
            screen_Width = Screen.width;

            defaultPos = arrow.localPosition;
            defaultEuler = arrow.localEulerAngles;

            // Looks up a scene object by name; GetComponent fails here if that object is missing.
            guiCam = GameObject.Find("GuiCamera").GetComponent<Camera>();
        }

        public override void OnShow(params object[] param)
        {
        }

        public override void OnShowAnimFinished()
        {
        }
        #endregion
    }
}
