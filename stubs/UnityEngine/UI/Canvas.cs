// Stand-in for the Unity engine: Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility. Nothing is drawn: a root
// canvas drives its RectTransform to the screen (overlay: world = screen pixels; camera mode: in front of its camera)
// once a frame before rendering, when the layout pass runs too; the conversions between screen and rect space are real.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_PlaneDistance = 100f;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] float m_ReferencePixelsPerUnit = 100f;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Drive(); } }
        public Camera worldCamera { get => m_Camera; set { m_Camera = value; Drive(); } }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        /// <summary>
        /// Read-only and internal in this stub; Unity's Canvas.overrideSorting is a public property
        /// that can also be set.
        /// </summary>
        internal bool overrideSorting => m_OverrideSorting;
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value; Drive(); } }
        public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }
        public bool isRootCanvas => ParentCanvas(this) == null;
        public Canvas rootCanvas { get { var c = this; for (var p = ParentCanvas(c); p != null; p = ParentCanvas(p)) c = p; return c; } }

        static Canvas ParentCanvas(Canvas c)
        {
            for (var t = c.transform.parent; t != null; t = t.parent)
            {
                var p = t.GetComponent<Canvas>();
                if (p != null) return p;
            }
            return null;
        }

        /// <summary>The camera its graphics are seen through; null means screen space (world = screen pixels).</summary>
        internal Camera EventCamera
        {
            get
            {
                var root = rootCanvas;
                if (root.m_RenderMode == RenderMode.ScreenSpaceOverlay || root.m_RenderMode == RenderMode.ScreenSpaceCamera && root.m_Camera == null) return null;
                return root.m_Camera != null ? root.m_Camera : Camera.main;
            }
        }

        /// <summary>A root screen-space canvas covers the screen, its units scaled by scaleFactor.</summary>
        internal void Drive()
        {
            if (gameObject == null || !(transform is RectTransform rt) || !isRootCanvas || m_RenderMode == RenderMode.WorldSpace) return;
            float s = m_ScaleFactor <= 0f ? 1f : m_ScaleFactor;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero; rt.pivot = new Vector2(0.5f, 0.5f);
            var cam = m_RenderMode == RenderMode.ScreenSpaceCamera ? m_Camera : null;
            if (cam == null)
            {
                rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(s, s, s);
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                return;
            }
            var px = cam.pixelRect;
            rt.sizeDelta = new Vector2(px.width / s, px.height / s);
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2f);
            float unit = px.height == 0f ? 1f : worldHeight / px.height * s;
            rt.rotation = cam.transform.rotation;
            rt.localScale = new Vector3(unit, unit, unit);
            rt.position = cam.transform.position + cam.transform.forward * m_PlaneDistance;
        }

        /// <summary>Called by the frame loop before rendering: root canvases follow the screen, layouts are rebuilt.</summary>
        internal static void SendWillRenderCanvases()
        {
            foreach (var c in Object.FindObjectsOfType<Canvas>()) if (c.isActiveAndEnabled) c.Drive();
            LayoutRebuilder.RebuildAll();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }

    public sealed class CanvasRenderer : Component
    {
        float m_Alpha = 1f;
        public void SetAlpha(float alpha) => m_Alpha = alpha;
        public float GetAlpha() => m_Alpha;
        Color m_Color = Color.white;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
    }

    public static class RectTransformUtility
    {
        /// <summary>The ray through a screen point: from the camera, or straight into the screen when there is none.</summary>
        static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(screenPos);
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(along, 0f)) return false;
            float enter = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (cam != null && enter < 0f) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
    }

    [System.Serializable]
    public class RectOffset
    {
        /// <summary>
        /// This stub has no constructor taking the sides and no setters, so every side stays 0
        /// unless serialized data fills it, and right and bottom can't be read alone; Unity's
        /// RectOffset has a four-side constructor and settable left, right, top and bottom.
        /// </summary>
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;
        public int left => m_Left;
        public int top => m_Top;
        public int horizontal => m_Left + m_Right;
        public int vertical => m_Top + m_Bottom;
    }
}
