// Stand-in for the Unity engine: UnityEngine.UI graphics - Graphic, MaskableGraphic, Image, RawImage, Text, the mesh
// effects Shadow/Outline and Mask. Nothing is drawn: each keeps the state the scripts set and read; a Graphic answers
// the event system's ray casts against its rect (see EventSystem.RaycastAll).
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        static Material s_DefaultUI;

        public Color color { get => m_Color; set => m_Color = value; }
        public Material material
        {
            get => m_Material != null ? m_Material : s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
            set => m_Material = value;
        }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>Tints the canvas renderer (not `color`); nothing is drawn, so the fade ends at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            canvasRenderer.SetColor(useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, canvasRenderer.GetColor().a));
        }

        /// <summary>Whether the screen point hits this graphic: inside its rect and let through by the filters above it
        /// (CanvasGroup.blocksRaycasts, Mask rects, ...).</summary>
        public bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera)) return false;
            bool groupsDone = false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is CanvasGroup g)
                    {
                        if (groupsDone || !g.enabled) continue;
                        if (!g.blocksRaycasts) return false;
                        if (g.ignoreParentGroups) groupsDone = true;
                    }
                    else if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.isActiveAndEnabled) && !f.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>Art is blank, so the alpha test has nothing to read: every point of the rect counts.</summary>
        public float alphaHitTestMinimumThreshold { get; set; }
        public Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
        public float preferredWidth => m_Sprite != null ? m_Sprite.rect.width : 0f;
        public float preferredHeight => m_Sprite != null ? m_Sprite.rect.height : 0f;

        public void SetNativeSize()
        {
            var s = m_Sprite;
            if (s == null) return;
            float scale = (canvas != null ? canvas.referencePixelsPerUnit : 100f) / s.pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = s.rect.size * scale;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] Font m_Font;
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }

        /// <summary>Glyphs are not rasterised: a character is half the font size wide (a full size for wide scripts),
        /// a line is the font size times the line spacing high.</summary>
        float LineWidth(string line)
        {
            float w = 0f;
            foreach (char ch in line) w += ch < 0x2E80 ? m_FontSize * 0.5f : m_FontSize;
            return w;
        }
        string[] Lines => (m_RichText ? s_Tags.Replace(m_Text, "") : m_Text).Split('\n');
        public float preferredWidth
        {
            get { float w = 0f; foreach (var l in Lines) w = Mathf.Max(w, LineWidth(l)); return w; }
        }
        public float preferredHeight
        {
            get
            {
                float width = rectTransform.rect.width;
                int lines = 0;
                foreach (var l in Lines)
                    lines += m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f ? Mathf.Max(1, Mathf.CeilToInt(LineWidth(l) / width)) : 1;
                return lines * m_FontSize * m_LineSpacing;
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

    public class Outline : Shadow { }

    /// <summary>Clips its children: a point outside the mask's rect doesn't reach them.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
            => !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, sp, eventCamera);
    }
}
