// Stand-in for the Unity engine: Camera with the projection math that screen/world conversions and ray casts need;
// it renders nothing, but tells renderers when they come into or leave a camera's view (OnBecameVisible/Invisible).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;

        public static Camera main => Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.CompareTag("MainCamera")).OrderByDescending(c => c.m_Depth).FirstOrDefault();
        /// <summary>
        /// current simply returns main in this stub, whereas Unity gives the camera that is
        /// rendering at that moment, and null outside rendering.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        public static int GetAllCameras(Camera[] cameras) { var a = allCameras; for (int i = 0; i < a.Length && i < cameras.Length; i++) cameras[i] = a[i]; return a.Length; }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public Rect rect { get => m_Rect; set => m_Rect = value; }
        public Rect pixelRect { get => new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); set => m_Rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        /// <summary>
        /// The aspect setter is ignored here, so aspect always follows pixelWidth / pixelHeight; in
        /// Unity, setting aspect overrides it until ResetAspect is called.
        /// </summary>
        public float aspect { get => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; set { } }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        public RenderTexture targetTexture { get; set; }
        public RenderingPath renderingPath { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }
        public int eventMask { get; set; } = -1;
        /// <summary>
        /// velocity is always zero here, whereas Unity reports how fast the camera moved during the
        /// last frame.
        /// </summary>
        public Vector3 velocity => Vector3.zero;
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_Orthographic) { float h = m_OrthographicSize, w = h * aspect; return Matrix4x4.Ortho(-w, w, -h, h, m_NearClipPlane, m_FarClipPlane); }
                float f = 1f / Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f), n = m_NearClipPlane, fa = m_FarClipPlane;
                return new Matrix4x4 { m00 = f / aspect, m11 = f, m22 = -(fa + n) / (fa - n), m23 = -2f * fa * n / (fa - n), m32 = -1f };
            }
            // A projection matrix that is assigned is thrown away in this stub, so the getter
            // always rebuilds the matrix from the fields; Unity uses the assigned matrix until
            // ResetProjectionMatrix is called.
            set { }
        }
        public void ResetProjectionMatrix() { }
        public void ResetAspect() { }
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        public void AddCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
        public void RemoveCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
        public void CopyFrom(Camera other) { Serializer.CopyFields(other, this, null); }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = projectionMatrix * (worldToCameraMatrix * new Vector4(p.x, p.y, p.z, 1f));
            float w = v.w == 0f ? 1f : v.w;
            var c = worldToCameraMatrix.MultiplyPoint3x4(p);
            return new Vector3((v.x / w + 1f) / 2f, (v.y / w + 1f) / 2f, -c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
            if (m_Orthographic)
            {
                float h = m_OrthographicSize, w = h * aspect;
                return transform.TransformPoint(new Vector3(x * w, y * h, v.z));
            }
            float t = Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
            return transform.TransformPoint(new Vector3(x * t * aspect * v.z, y * t * v.z, v.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3(r.width == 0 ? 0 : (s.x - r.x) / r.width, r.height == 0 ? 0 : (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            var near = ViewportToWorldPoint(new Vector3(v.x, v.y, m_NearClipPlane));
            var far = ViewportToWorldPoint(new Vector3(v.x, v.y, m_NearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));

        static HashSet<Renderer> s_Visible = new HashSet<Renderer>();
        internal static bool IsVisible(Renderer r) => s_Visible.Contains(r);

        /// <summary>Called by the frame loop when it would render: a renderer that came into the view of an enabled camera
        /// (its layer in the culling mask, its bounds within the viewport) is sent OnBecameVisible, one that left every
        /// camera's view OnBecameInvisible.</summary>
        internal static void Cull()
        {
            var views = allCameras.Where(c => c.isActiveAndEnabled).Select(c => (c.m_CullingMask, c.projectionMatrix * c.worldToCameraMatrix)).ToArray();
            var now = new HashSet<Renderer>(Object.FindObjectsOfType<Renderer>().Where(r => r.enabled && views.Any(v => Sees(v.Item1, v.Item2, r))));
            var before = s_Visible;
            s_Visible = now;
            foreach (var r in before.Where(r => !r.m_Destroyed && !now.Contains(r)).ToList()) r.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            foreach (var r in now.Where(r => !before.Contains(r)).ToList()) r.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
        }

        static bool Sees(int cullingMask, Matrix4x4 worldToClip, Renderer r)
        {
            if ((cullingMask & (1 << r.gameObject.layer)) == 0) return false;
            Bounds b = r.bounds;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var p = b.center + Vector3.Scale(b.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var c = worldToClip * new Vector4(p.x, p.y, p.z, 1f);
                float w = c.w == 0f ? 1f : c.w;
                var v = new Vector2((c.x / w + 1f) / 2f, (c.y / w + 1f) / 2f);
                min = Vector2.Min(min, v); max = Vector2.Max(max, v);
            }
            return min.x <= 1f && max.x >= 0f && min.y <= 1f && max.y >= 0f;
        }
    }
}
