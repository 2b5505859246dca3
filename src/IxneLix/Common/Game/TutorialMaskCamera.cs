/*
 * Added by TutorialCamera to each other camera. Before each frame it renders that camera's view
 * again, through a companion camera, into a half-size render texture exposed as RTT. That render
 * uses the Custom/TutorialMask replacement shader selected by the RenderType tag, over a white
 * background. The companion camera and the texture exist only while the component is enabled.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class TutorialMaskCamera : MonoBehaviour
    {
        RenderTexture _rtt;

        public RenderTexture RTT
        {
            get { return _rtt; }
        }

        Camera _renderCamera;

        Camera _camera;

        void OnEnable()
        {
            _renderCamera = new GameObject(gameObject.name + "Mask", typeof(Camera)).GetComponent<Camera>();
            _camera = GetComponent<Camera>();
            _rtt = new RenderTexture(_camera.pixelWidth / 2, _camera.pixelHeight / 2, 16, RenderTextureFormat.ARGB32);
            _rtt.wrapMode = TextureWrapMode.Clamp;
            _rtt.useMipMap = false;
            _rtt.filterMode = FilterMode.Bilinear;
            _rtt.Create();
        }

        void OnPreRender()
        {
            // Copies the host camera's settings each frame so the mask follows its position and
            // projection. RenderWithShader draws at once, and disabling the camera afterwards
            // keeps it out of normal rendering.
            _renderCamera.CopyFrom(_camera);
            _renderCamera.enabled = true;
            _renderCamera.clearFlags = CameraClearFlags.SolidColor;
            _renderCamera.backgroundColor = new Color(1, 1, 1, 1);
            _renderCamera.renderingPath = RenderingPath.Forward;
            _renderCamera.targetTexture = _rtt;
            _renderCamera.depth = 10;
            _renderCamera.RenderWithShader(Shader.Find("Custom/TutorialMask"), "RenderType");
            _renderCamera.enabled = false;
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination);
        }

        void OnDisable()
        {
            if (_renderCamera != null)
            {
                _renderCamera.targetTexture = null;
                DestroyImmediate(_renderCamera.gameObject);
                _renderCamera = null;
            }
            if (_rtt != null)
            {
                _rtt.Release();
                DestroyImmediate(_rtt);
                _rtt = null;
            }
        }
    }
}
