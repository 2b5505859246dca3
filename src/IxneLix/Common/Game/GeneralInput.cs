/*
 * Single-instance pointer source that turns mouse button 0, or the first touch, into press, drag
 * and release events carrying screen positions. Presses and drags over UI are dropped, except when
 * every UI hit lies on the Tutorial layer. A drag is only reported after an accepted press.
 */
using IxneLix.Common.Utility;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class GeneralInput : MonoBehaviour
    {
        private bool mPressed = false;
        private int _tutorialLayer;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null while no instance is alive.
        /// </summary>
        public static GeneralInput Inst { get; private set; }
        /// <summary>
        /// Toggles the component's enabled flag, which stops LateUpdate and with it all events.
        /// </summary>
        public bool Enable
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public event Action<Vector3> onPress;

        public event Action<Vector3> onDrag;

        public event Action<Vector3> onRelease;

        public GeneralInput() { }

        void Awake()
        {
            Inst = this;
            _tutorialLayer = LayerMask.NameToLayer("Tutorial");
        }

        void OnDestroy()
        {
            Inst = null;
        }

        /// <summary>
        /// Raycasts through EventSystem.current at the position. Returns true as soon as one hit is
        /// on a layer other than Tutorial, and false when nothing is hit or every hit is on
        /// Tutorial.
        /// </summary>
        public bool IsPointerOverUIObject(Vector2 screenPosition)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(screenPosition.x, screenPosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            if (results.Count < 1)
            {
                return false;
            }
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].gameObject.layer != _tutorialLayer)
                {
                    return true;
                }
            }
            return false;
        }

        void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                Vector2 touchPosition;
                // The mouse position is used when the button goes down and a touch begins in the
                // same frame.
                if (Input.GetMouseButtonDown(0))
                {
                    touchPosition = Input.mousePosition;
                }
                else
                {
                    touchPosition = Input.GetTouch(0).position;
                }
                // A press over UI leaves mPressed false, so the drag frames that follow are
                // ignored.
                if (!IsPointerOverUIObject(touchPosition))
                {
                    mPressed = true;
                    OnPress(touchPosition);
                }
            }

            if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
            {
                if (mPressed)
                {
                    Vector2 touchPosition = Vector3.zero;
                    if (Input.GetMouseButton(0))
                    {
                        touchPosition = Input.mousePosition;
                    }
                    else if (Input.touchCount > 0)
                    {
                        touchPosition = Input.GetTouch(0).position;
                    }
                    if (!IsPointerOverUIObject(touchPosition))
                    {
                        OnDrag(touchPosition);
                    }
                }
            }

            // Release fires on mouse button up and clears mPressed, whether or not the press was
            // accepted.
            if (Input.GetMouseButtonUp(0))
            {
                mPressed = false;
                OnRelease(Input.mousePosition);
            }
        }

        /// <summary>
        /// Each handler checks for no subscribers before raising its event.
        /// </summary>
        void OnPress(Vector3 screenPos)
        {
            if (onPress != null)
            {
                onPress(screenPos);
            }
        }

        void OnDrag(Vector3 screenPos)
        {
            if (onDrag != null)
            {
                onDrag(screenPos);
            }
        }

        void OnRelease(Vector3 screenPos)
        {
            if (onRelease != null)
            {
                onRelease(screenPos);
            }
        }
    }
}
