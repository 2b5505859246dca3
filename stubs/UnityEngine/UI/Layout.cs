// Stand-in for the Unity engine: the UnityEngine.UI layout system - Horizontal/Vertical/GridLayoutGroup place their
// active children, ContentSizeFitter sizes its rect to the preferred size (of its layout group, Text or Image),
// LayoutRebuilder runs them below a rect at once; every frame the canvas update runs them over the scene, children
// before parents. CanvasScaler sets its root canvas's scale factor from the screen size.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { if (layoutRoot != null) Rebuild(layoutRoot); }

        internal static void RebuildAll()
        {
            foreach (var root in Engine.AllRoots()) Rebuild(root.transform);
        }

        static void Rebuild(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            // Each child, with its own fitter and group, is finished before its parent arranges
            // it, in one pass. If the parent then resizes that child, the child's own layout waits
            // for the next rebuild. Unity computes all sizes bottom-up and then sets them top-down
            // within one rebuild.
            foreach (Transform c in t) Rebuild(c);
            if (!(t is RectTransform)) return;
            var fitter = t.GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.isActiveAndEnabled) fitter.Fit();
            var group = t.GetComponent<LayoutGroup>();
            if (group != null && group.isActiveAndEnabled) group.Arrange();
        }

        /// <summary>The size an element asks for along an axis: its layout group's, its Text's, its simple Image's sprite; else 0.</summary>
        internal static float Preferred(RectTransform rt, int axis)
        {
            var group = rt.GetComponent<LayoutGroup>();
            if (group != null && group.isActiveAndEnabled) return group.PreferredSize(axis);
            var text = rt.GetComponent<Text>();
            if (text != null && text.isActiveAndEnabled) return axis == 0 ? text.preferredWidth : text.preferredHeight;
            var image = rt.GetComponent<Image>();
            // Sliced and tiled images give 0 here, while Unity's Image reports a size taken from
            // the sprite's borders for them. Unity also combines every layout element on the
            // object by priority, LayoutElement overrides included, rather than taking the first
            // one found.
            if (image != null && image.isActiveAndEnabled && (image.type == Image.Type.Simple || image.type == Image.Type.Filled))
                return axis == 0 ? image.preferredWidth : image.preferredHeight;
            return 0f;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected RectTransform rectTransform => (RectTransform)transform;
        /// <summary>
        /// No LayoutElement is read, so a child marked ignoreLayout is still placed here; Unity's
        /// layout groups leave such a child out.
        /// </summary>
        protected List<RectTransform> rectChildren => transform.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).OfType<RectTransform>().ToList();

        internal abstract void Arrange();
        internal abstract float PreferredSize(int axis);

        protected float Padding(int axis) => axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
        protected float GetAlignmentOnAxis(int axis) => axis == 0 ? (int)m_ChildAlignment % 3 * 0.5f : (int)m_ChildAlignment / 3 * 0.5f;
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float surplus = rectTransform.rect.size[axis] - requiredSpaceWithoutPadding - Padding(axis);
            return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * GetAlignmentOnAxis(axis);
        }
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
            => rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;

        protected abstract bool IsVertical { get; }
        int MainAxis => IsVertical ? 1 : 0;
        bool Control(int axis) => axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
        bool Expand(int axis) => axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
        float ChildSize(RectTransform child, int axis) => Control(axis) ? LayoutRebuilder.Preferred(child, axis) : child.sizeDelta[axis];

        internal override float PreferredSize(int axis)
        {
            var children = rectChildren;
            if (axis == MainAxis) return Padding(axis) + children.Sum(c => ChildSize(c, axis)) + m_Spacing * Mathf.Max(0, children.Count - 1);
            return Padding(axis) + (children.Count == 0 ? 0f : children.Max(c => ChildSize(c, axis)));
        }

        internal override void Arrange()
        {
            var children = rectChildren;
            for (int axis = 0; axis < 2; axis++)
            {
                float inner = rectTransform.rect.size[axis] - Padding(axis);
                bool control = Control(axis), expand = Expand(axis);
                if (axis != MainAxis)
                {
                    foreach (var child in children)
                    {
                        float own = ChildSize(child, axis);
                        float space = control ? (expand ? inner : Mathf.Min(inner, own)) : Mathf.Max(own, expand ? inner : own);
                        float start = GetStartOffset(axis, space);
                        if (control) SetChildAlongAxis(child, axis, start, space);
                        else SetChildAlongAxis(child, axis, start + (space - own) * GetAlignmentOnAxis(axis), own);
                    }
                    continue;
                }
                float total = children.Sum(c => ChildSize(c, axis)) + m_Spacing * Mathf.Max(0, children.Count - 1);
                float surplus = inner - total;
                // The surplus is split equally among all children. Unity splits it by flexible
                // size, so a child given a larger flexible size through LayoutElement gets a
                // bigger share there.
                float share = expand && surplus > 0f && children.Count > 0 ? surplus / children.Count : 0f;
                float pos = share > 0f ? (axis == 0 ? m_Padding.left : m_Padding.top) : GetStartOffset(axis, total);
                foreach (var child in children)
                {
                    float cell = ChildSize(child, axis) + share;
                    if (control) SetChildAlongAxis(child, axis, pos, cell);
                    else SetChildAlongAxis(child, axis, pos + (cell - child.sizeDelta[axis]) * GetAlignmentOnAxis(axis), child.sizeDelta[axis]);
                    pos += cell + m_Spacing;
                }
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical => false; }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical => true; }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }

        /// <summary>Columns and rows the rect holds (or the constraint fixes).</summary>
        void CellCounts(int n, out int x, out int y)
        {
            var size = rectTransform.rect.size;
            if (m_Constraint == Constraint.FixedColumnCount) { x = m_ConstraintCount; y = Mathf.CeilToInt(n / (float)x); return; }
            if (m_Constraint == Constraint.FixedRowCount) { y = m_ConstraintCount; x = Mathf.CeilToInt(n / (float)y); return; }
            x = Mathf.Max(1, Mathf.FloorToInt((size.x - m_Padding.horizontal + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            y = Mathf.Max(1, Mathf.FloorToInt((size.y - m_Padding.vertical + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
        }

        internal override float PreferredSize(int axis)
        {
            int n = rectChildren.Count, count;
            if (axis == 0)
                count = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                    : m_Constraint == Constraint.FixedRowCount ? Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f) : Mathf.CeilToInt(Mathf.Sqrt(n));
            else
            {
                CellCounts(n, out int x, out _);
                count = m_Constraint == Constraint.FixedRowCount ? m_ConstraintCount : Mathf.CeilToInt(n / (float)Mathf.Max(1, x) - 0.001f);
            }
            return Padding(axis) + (m_CellSize[axis] + m_Spacing[axis]) * count - m_Spacing[axis];
        }

        internal override void Arrange()
        {
            var children = rectChildren;
            int n = children.Count;
            if (n == 0) return;
            CellCounts(n, out int cellsX, out int cellsY);
            int perMain, countX, countY;
            if (m_StartAxis == Axis.Horizontal)
            {
                perMain = cellsX;
                countX = Mathf.Clamp(cellsX, 1, n);
                countY = Mathf.Clamp(cellsY, 1, Mathf.CeilToInt(n / (float)perMain));
            }
            else
            {
                perMain = cellsY;
                countY = Mathf.Clamp(cellsY, 1, n);
                countX = Mathf.Clamp(cellsX, 1, Mathf.CeilToInt(n / (float)perMain));
            }
            float startX = GetStartOffset(0, countX * m_CellSize.x + (countX - 1) * m_Spacing.x);
            float startY = GetStartOffset(1, countY * m_CellSize.y + (countY - 1) * m_Spacing.y);
            for (int i = 0; i < n; i++)
            {
                int px = m_StartAxis == Axis.Horizontal ? i % perMain : i / perMain;
                int py = m_StartAxis == Axis.Horizontal ? i / perMain : i % perMain;
                if ((int)m_StartCorner % 2 == 1) px = countX - 1 - px;
                if ((int)m_StartCorner / 2 == 1) py = countY - 1 - py;
                SetChildAlongAxis(children[i], 0, startX + (m_CellSize.x + m_Spacing.x) * px, m_CellSize.x);
                SetChildAlongAxis(children[i], 1, startY + (m_CellSize.y + m_Spacing.y) * py, m_CellSize.y);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        /// <summary>Preferred size only: minimum sizes are not tracked, so MinSize leaves the axis as it is.</summary>
        internal void Fit()
        {
            var rt = (RectTransform)transform;
            if (m_HorizontalFit == FitMode.PreferredSize) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutRebuilder.Preferred(rt, 0));
            if (m_VerticalFit == FitMode.PreferredSize) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutRebuilder.Preferred(rt, 1));
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100f;
        [SerializeField] protected float m_ScaleFactor = 1f;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] protected float m_MatchWidthOrHeight;

        protected override void OnEnable() { base.OnEnable(); Handle(); }
        void Update() => Handle();

        /// <summary>Constant pixel size keeps the set factor (physical size is taken as that too); scaling with the
        /// screen compares it with the reference resolution.</summary>
        void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
            float factor = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                float w = Screen.width / m_ReferenceResolution.x, h = Screen.height / m_ReferenceResolution.y;
                switch (m_ScreenMatchMode)
                {
                    case ScreenMatchMode.Expand: factor = Mathf.Min(w, h); break;
                    case ScreenMatchMode.Shrink: factor = Mathf.Max(w, h); break;
                    default: factor = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), m_MatchWidthOrHeight)); break;
                }
            }
            if (canvas.scaleFactor != factor) canvas.scaleFactor = factor;
            canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
        }
    }
}
