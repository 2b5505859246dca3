// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect - dragging or scrolling moves the content inside the
// viewport, kept within bounds unless unrestricted (an elastic overshoot snaps back at once: no inertia is simulated);
// onValueChanged is raised with the normalized position when it moved; scrollbars follow and steer it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        Vector2 m_PointerStartLocal, m_ContentStartPosition, m_PrevPosition;
        bool m_Dragging;

        public RectTransform content { get => m_Content; set => m_Content = value; }

        RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        protected override void OnEnable()
        {
            base.OnEnable();
            m_HorizontalScrollbar?.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
            m_VerticalScrollbar?.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            if (m_Content != null) m_PrevPosition = m_Content.anchoredPosition;
        }
        protected override void OnDisable()
        {
            m_HorizontalScrollbar?.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
            m_VerticalScrollbar?.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            m_Dragging = false;
            base.OnDisable();
        }

        // ---- bounds, in the viewport's space
        void GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 min, out Vector2 max)
        {
            var view = ViewRect.rect;
            viewMin = view.min; viewMax = view.max;
            min = max = Vector2.zero;
            if (m_Content == null) return;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners) { Vector2 p = ViewRect.InverseTransformPoint(c); min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            // content smaller than the view fills it from its pivot
            for (int i = 0; i < 2; i++)
            {
                float extra = (viewMax[i] - viewMin[i]) - (max[i] - min[i]);
                if (extra <= 0f) continue;
                min[i] -= extra * m_Content.pivot[i];
                max[i] += extra * (1f - m_Content.pivot[i]);
            }
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            GetBounds(out var viewMin, out var viewMax, out var min, out var max);
            min += delta; max += delta;
            if (m_Horizontal)
            {
                if (min.x > viewMin.x) offset.x = viewMin.x - min.x;
                else if (max.x < viewMax.x) offset.x = viewMax.x - max.x;
            }
            if (m_Vertical)
            {
                if (max.y < viewMax.y) offset.y = viewMax.y - max.y;
                else if (min.y > viewMin.y) offset.y = viewMin.y - min.y;
            }
            return offset;
        }

        void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
        }

        // ---- normalized position
        float GetNormalized(int axis)
        {
            GetBounds(out var viewMin, out var viewMax, out var min, out var max);
            float hidden = (max[axis] - min[axis]) - (viewMax[axis] - viewMin[axis]);
            if (hidden <= 0f) return viewMin[axis] > min[axis] ? 1f : 0f;
            return (viewMin[axis] - min[axis]) / hidden;
        }
        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            GetBounds(out var viewMin, out var viewMax, out var min, out var max);
            float hidden = (max[axis] - min[axis]) - (viewMax[axis] - viewMin[axis]);
            float target = viewMin[axis] - value * hidden;
            if (Mathf.Abs(target - min[axis]) <= 0.01f) return;
            var pos = m_Content.anchoredPosition;
            pos[axis] += target - min[axis];
            m_Content.anchoredPosition = pos;
        }
        void SetHorizontalNormalizedPosition(float value) => SetNormalizedPosition(value, 0);
        void SetVerticalNormalizedPosition(float value) => SetNormalizedPosition(value, 1);

        // ---- pointer
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocal)) return;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out var local)) return;
            var position = m_ContentStartPosition + (local - m_PointerStartLocal);
            // Only Clamped is pulled back while dragging; with Elastic the content here follows
            // the pointer one to one past its bounds, whereas Unity damps the overshoot with a
            // rubber-band factor so the content moves less than the pointer.
            if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }
        public void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0f; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0f; }
            var position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        void LateUpdate()
        {
            if (m_Content == null) return;
            if (!m_Dragging)
            {
                var offset = CalculateOffset(Vector2.zero);
                if (offset != Vector2.zero) SetContentAnchoredPosition(m_Content.anchoredPosition + offset);
            }
            // Here the scrollbars and onValueChanged update only when the anchored position moved;
            // Unity also updates them when the view or content bounds change while the position
            // stays the same.
            if (m_Content.anchoredPosition == m_PrevPosition) return;
            m_PrevPosition = m_Content.anchoredPosition;
            var n = new Vector2(GetNormalized(0), GetNormalized(1));
            // Only the scrollbar values follow; Unity also sets each scrollbar's size to the
            // visible share of the content, which this stub leaves at whatever the Scrollbar
            // already holds.
            m_HorizontalScrollbar?.SetValueWithoutNotify(n.x);
            m_VerticalScrollbar?.SetValueWithoutNotify(n.y);
            onValueChanged.Invoke(n);
        }
    }
}
