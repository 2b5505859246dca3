/*
 * Builds a screen-sized input mask for the tutorial. Awake adds a TutorialMaskCamera to every
 * other enabled camera. After this camera renders, the Custom/TutorialBlend material blends the
 * render textures of up to four of those cameras into _inputMaskTex, which is then copied into a
 * CPU texture shown as MaskImage's sprite. MaskImage registers pointer hits only where that alpha
 * reaches 0.8, so the blend decides where the overlay catches input. OnEnable and OnDisable create
 * and free the textures and switch the mask cameras on and off together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class TutorialCamera : MonoBehaviour
    {
        public Image MaskImage;

        RenderTexture _inputMaskTex;

        Material _mat = null;
        public Material Mat
        {
            get
            {
                if (_mat == null)
                {
                    _mat = new Material(Shader.Find("Custom/TutorialBlend"));
                }
                return _mat;
            }
        }

        List<TutorialMaskCamera> _maskCams;

        Camera _cam;

        Texture2D _imageTex;

        int _width;

        int _height;

        /// <summary>
        /// Only cameras enabled at Awake time other than this one get a mask component; cameras
        /// enabled later get none.
        /// </summary>
        void Awake()
        {
            _maskCams = new List<TutorialMaskCamera>();
            _cam = GetComponent<Camera>();
            Camera[] cams = Camera.allCameras;
            for (int i = 0; i < cams.Length; ++i)
            {
                if (cams[i] != _cam)
                {
                    TutorialMaskCamera c = cams[i].gameObject.AddComponent<TutorialMaskCamera>();
                    _maskCams.Add(c);
                }
            }
            MaskImage.alphaHitTestMinimumThreshold = 0.8f;
        }

        void OnEnable()
        {
            for (int i = 0; i < _maskCams.Count; ++i)
            {
                _maskCams[i].enabled = true;
            }
            if (_cam != null)
            {
                // Everything here is half the camera's pixel size. Example: a 1920x1080 view gives
                // 960x540 textures, and the sprite covers exactly that area.
                _width = _cam.pixelWidth / 2;
                _height = _cam.pixelHeight / 2;
                if (_inputMaskTex == null)
                {
                    _inputMaskTex = new RenderTexture(_cam.pixelWidth / 2, _cam.pixelHeight / 2, 16, RenderTextureFormat.ARGBHalf);
                    _inputMaskTex.wrapMode = TextureWrapMode.Clamp;
                    _inputMaskTex.useMipMap = false;
                    _inputMaskTex.filterMode = FilterMode.Point;
                }
                if (_imageTex == null)
                {
                    _imageTex = new Texture2D(_cam.pixelWidth / 2, _cam.pixelHeight / 2, TextureFormat.RGBAHalf, false);
                }
                if (MaskImage != null)
                {
                    Sprite sprite = Sprite.Create(_imageTex, new Rect(0, 0, _width, _height), new Vector2(0.5f, 0.5f));
                    MaskImage.sprite = sprite;
                }
            }

        }

        /// <summary>
        /// Frees the sprite and both textures, and OnEnable builds new ones, so the mask is rebuilt
        /// at the current resolution each time the camera is enabled again.
        /// </summary>
        void OnDisable()
        {
            for (int i = 0; i < _maskCams.Count; ++i)
            {
                if (_maskCams[i] != null)
                {
                    _maskCams[i].enabled = false;
                }
            }
            if (MaskImage != null)
            {
                DestroyImmediate(MaskImage.sprite);
                MaskImage.sprite = null;
            }
            if (_inputMaskTex != null)
            {
                _inputMaskTex.Release();
                DestroyImmediate(_inputMaskTex);
                _inputMaskTex = null;
            }
            if (_imageTex != null)
            {
                DestroyImmediate(_imageTex);
                _imageTex = null;
            }
        }

        void OnDestroy()
        {
            if (_mat != null)
            {
                Destroy(_mat);
                _mat = null;
            }
        }

        void OnPostRender()
        {
            Mat.SetPass(0);
            // Only the first four mask cameras feed _BlendTex0 to _BlendTex3; a null RTT leaves
            // whatever texture that slot already had.
            for (int i = 0; i < _maskCams.Count && i < 4; ++i)
            {
                if (_maskCams[i].RTT != null)
                {
                    Mat.SetTexture("_BlendTex" + i, _maskCams[i].RTT);
                }
            }
            Graphics.Blit(null, _inputMaskTex, Mat);

            // ReadPixels copies from the active render texture, so _inputMaskTex is made active
            // for the copy and the previous target is restored after it. Apply uploads the pixels
            // so the sprite shows them.
            RenderTexture tmpRT = RenderTexture.active;
            RenderTexture.active = _inputMaskTex;
            if (_imageTex != null)
            {
                _imageTex.ReadPixels(new Rect(0, 0, _width, _height), 0, 0);
                _imageTex.Apply();
            }
            RenderTexture.active = tmpRT;
        }
    }
}
