// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem with the work of its standalone input module.
// Each frame the current EventSystem reads the mouse buttons or the touches that the host feeds (EngineHost.SetMouse*,
// SetTouches), casts the pointer into the UI (the active Graphics with raycastTarget whose rect holds the point, the
// topmost first) and into the world (the colliders that the cameras' ray casters hit) and sends enter/exit, down, up,
// click, drag (begin, drag, end) and scroll to the handlers up the hierarchy of the object hit, as the engine's module
// does. A press selects (currentSelectedGameObject).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [SerializeField] int m_DragThreshold = 10;

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        readonly Dictionary<int, PointerEventData> m_Pointers = new Dictionary<int, PointerEventData>();

        public static EventSystem current
        {
            get => s_Systems.Count > 0 ? s_Systems[0] : null;
            set { if (value == null) return; s_Systems.Remove(value); s_Systems.Insert(0, value); }
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        protected override void OnEnable() { s_Systems.Add(this); }
        protected override void OnDisable()
        {
            // Pointers get exit events and are dropped, but the selection is kept. Unity's
            // standalone module is deactivated along with its event system, and it also deselects
            // the current object.
            foreach (var p in m_Pointers.Values.ToArray()) EnterExit(p, null);
            m_Pointers.Clear();
            s_Systems.Remove(this);
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        /// <summary>Whether the pointer (the mouse, -1, by default; else a touch's fingerId) is over a UI object.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId) => m_Pointers.TryGetValue(pointerId, out var p) && p.pointerEnter != null;

        // ---- ray casts

        /// <summary>Every active Graphic with raycastTarget under the point, and every object a camera's ray caster hits,
        /// topmost first: overlay canvases above camera ones, then by camera depth, canvas sortingOrder (world objects
        /// below a camera's canvases), and draw order (later siblings and children above; the ray caster's order).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(RaycastResult r, int overlay, float camDepth, int order, int draw)>();
            // Unlike Unity, where a canvas's graphics are hit only through a GraphicRaycaster on
            // that canvas, this stub tests every active Graphic under any scene root, whether or
            // not its canvas has one.
            foreach (var root in Engine.AllRoots()) Collect(root.transform, null, eventData.position, hits);
            foreach (var caster in FindObjectsOfType<BaseRaycaster>())
            {
                if (!caster.isActiveAndEnabled || caster.eventCamera == null) continue;
                var world = new List<RaycastResult>();
                caster.Raycast(eventData, world);
                for (int i = 0; i < world.Count; i++) hits.Add((world[i], 0, caster.eventCamera.depth, int.MinValue, -i));
            }
            raycastResults.AddRange(hits.OrderByDescending(h => h.overlay).ThenByDescending(h => h.camDepth).ThenByDescending(h => h.order)
                .ThenByDescending(h => h.draw).Select(h => h.r));
        }

        static void Collect(Transform t, Canvas sorting, Vector2 sp, List<(RaycastResult, int, float, int, int)> hits)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var canvas = go.GetComponent<Canvas>();
            if (canvas != null && canvas.isActiveAndEnabled && (sorting == null || canvas.overrideSorting)) sorting = canvas;
            foreach (var g in go.GetComponents<Graphic>())
            {
                var cam = sorting != null ? sorting.EventCamera : null;
                if (g.raycastTarget && g.Raycast(sp, cam))
                    hits.Add((new RaycastResult { gameObject = go, m_EventCamera = cam }, cam == null ? 1 : 0, cam != null ? cam.depth : 0f,
                        sorting != null ? sorting.sortingOrder : 0, hits.Count));
            }
            foreach (Transform c in t) Collect(c, sorting, sp, hits);
        }

        RaycastResult FirstHit(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0 ? results[0] : default;
        }

        // ---- the input module

        protected virtual void Update()
        {
            if (current != this) return;
            if (Input.touchCount > 0) ProcessTouches();
            else ProcessMouse();
        }

        PointerEventData GetPointer(int id, Vector2 position, RaycastResult hit, PointerEventData.InputButton button)
        {
            if (!m_Pointers.TryGetValue(id, out var p))
                m_Pointers[id] = p = new PointerEventData(this) { position = position, button = button };
            p.delta = position - p.position;
            p.position = position;
            p.scrollDelta = Vector2.zero;
            p.pointerCurrentRaycast = hit;
            return p;
        }

        void ProcessMouse()
        {
            Vector2 pos = Input.mousePosition;
            var hit = FirstHit(pos);
            var left = GetPointer(-1, pos, hit, PointerEventData.InputButton.Left);
            ProcessPress(left, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
            EnterExit(left, hit.gameObject);
            ProcessDrag(left);
            for (int b = 1; b < 3; b++)
            {
                var p = GetPointer(-1 - b, pos, hit, (PointerEventData.InputButton)b);
                ProcessPress(p, Input.GetMouseButtonDown(b), Input.GetMouseButtonUp(b));
                ProcessDrag(p);
            }
            var scroll = Input.mouseScrollDelta;
            if (scroll.sqrMagnitude > 0f)
            {
                left.scrollDelta = scroll;
                ExecuteEvents.ExecuteHierarchy(ExecuteEvents.GetEventHandler<IScrollHandler>(hit.gameObject), left, ExecuteEvents.scrollHandler);
            }
        }

        void ProcessTouches()
        {
            foreach (var touch in Input.touches)
            {
                var hit = FirstHit(touch.position);
                var p = GetPointer(touch.fingerId, touch.position, hit, PointerEventData.InputButton.Left);
                bool pressed = touch.phase == TouchPhase.Began, released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                if (pressed) { p.delta = Vector2.zero; EnterExit(p, hit.gameObject); }
                ProcessPress(p, pressed, released);
                if (released) { EnterExit(p, null); m_Pointers.Remove(touch.fingerId); }
                else { EnterExit(p, hit.gameObject); ProcessDrag(p); }
            }
        }

        void ProcessPress(PointerEventData p, bool pressed, bool released)
        {
            var over = p.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                p.eligibleForClick = true;
                p.delta = Vector2.zero;
                p.dragging = false;
                p.useDragThreshold = true;
                p.pressPosition = p.position;
                p.pointerPressRaycast = p.pointerCurrentRaycast;
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != m_CurrentSelected) SetSelectedGameObject(null, p);
                // Unlike Unity's input module, no clickTime or clickCount is set here, so a double
                // click is never counted.
                p.pointerPress = ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (p.pointerDrag != null) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
            }
            if (released)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (p.pointerPress != null && p.pointerPress == clickHandler && p.eligibleForClick)
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
                p.eligibleForClick = false;
                p.pointerPress = null;
                // Unlike Unity's input module, no drop event is sent up the hierarchy of the
                // object under the pointer before endDrag.
                if (p.pointerDrag != null && p.dragging) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
                p.dragging = false;
                p.pointerDrag = null;
            }
        }

        void ProcessDrag(PointerEventData p)
        {
            if (p.pointerDrag == null || !p.IsPointerMoving()) return;
            if (!p.dragging && (!p.useDragThreshold || (p.pressPosition - p.position).sqrMagnitude >= (float)m_DragThreshold * m_DragThreshold))
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
            }
            if (!p.dragging) return;
            if (p.pointerPress != p.pointerDrag)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                p.eligibleForClick = false;
                p.pointerPress = null;
            }
            ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
        }

        /// <summary>Exit for the objects the pointer left, enter for those it came into (below their common parent).</summary>
        void EnterExit(PointerEventData p, GameObject target)
        {
            if (target == null || p.pointerEnter == null)
            {
                foreach (var h in p.hovered.ToArray()) ExecuteEvents.Execute(h, p, ExecuteEvents.pointerExitHandler);
                p.hovered.Clear();
                p.pointerEnter = null;
                if (target == null) return;
            }
            if (p.pointerEnter == target) return;
            Transform common = null;
            if (p.pointerEnter != null)
                for (var t = target.transform; t != null && common == null; t = t.parent)
                    if (p.pointerEnter.transform.IsChildOf(t)) common = t;
            for (var t = p.pointerEnter != null ? p.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerExitHandler);
                p.hovered.Remove(t.gameObject);
            }
            p.pointerEnter = target;
            for (var t = target.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerEnterHandler);
                p.hovered.Add(t.gameObject);
            }
        }
    }

    /// <summary>A camera's ray caster: finds the world objects under a screen point for the event system.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    /// <summary>Casts the camera's ray through the 2D colliders under the point, those drawn on top (sortingOrder of their
    /// renderer) first.</summary>
    [RequireComponent(typeof(Camera))]
    public class Physics2DRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            var ray = cam.ScreenPointToRay(eventData.position);
            // Hits are ordered by the renderer's sortingOrder alone. Unity's event system also
            // compares sorting layers and distance.
            foreach (var hit in Physics2D.GetRayIntersectionAll(ray, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask)
                .OrderByDescending(h => h.collider.GetComponent<Renderer>() is Renderer r ? r.sortingOrder : 0))
                resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, m_EventCamera = cam });
        }
    }
}
