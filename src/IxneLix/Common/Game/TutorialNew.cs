/*
 * Builds highlight copies of one UI Image and one SpriteRenderer when the component wakes. Each
 * copy comes from a prefab placed under its own root. It is positioned so that, seen through
 * MaskCamera, it lands where the source appears through the camera that renders the source's
 * layer. Both builders use the camera list cached at the start of Awake, so that list must be
 * filled before they run.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Game.UI;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace IxneLix.Common.Game
{
    public class TutorialNew : MonoBehaviour
    {
        public Camera MaskCamera;
        public Image BlackImage;
        public Image Image;
        public SpriteRenderer SpriteRender;
        public Transform ImageRoot;
        public Transform SpriteRoot;
        private Camera[] _cams;
        public GameObject ImagePrefab;
        public GameObject SpritePrefab;
        /// <summary>
        /// Returns the first cached camera whose culling mask includes the layer's bit, or null
        /// when none does; for layer 5 the test is cullingMask &amp; 32.
        /// </summary>
        private Camera GetCamOfLayerMask(int layer)
        {
            for (int i = 0; i < _cams.Length; i++)
            {
                if ((_cams[i].cullingMask & (1 << layer)) != 0)
                {
                    return _cams[i];
                }
            }
            return null;
        }

        private Camera GetCamOfGameObject(GameObject obj)
        {
            return GetCamOfLayerMask(obj.layer);
        }
        void Awake()
        {
            _cams = Camera.allCameras;

            CreateImageMask(Image);
            CreateSpriteMask(SpriteRender);
        }

        private void CreateImageMask(Image image)
        {
            var cam = GetCamOfGameObject(image.gameObject);
            var rect = image.gameObject.transform as RectTransform;
            // The source position is taken to screen space here and brought back through
            // MaskCamera below, so the copy matches on screen rather than in world units.
            Vector3 screenPosition = RectTransformUtility.WorldToScreenPoint(cam, rect.position);

            var go = GameObject.Instantiate(ImagePrefab, ImageRoot);
            var goRect = go.transform as RectTransform;
            goRect.anchorMin = rect.anchorMin;
            goRect.anchorMax = rect.anchorMax;
            goRect.sizeDelta = rect.sizeDelta;
            goRect.pivot = rect.pivot;
            goRect.localScale = rect.localScale;
            Vector3 mpos = MaskCamera.ScreenToWorldPoint(screenPosition);
            mpos.z = 0.0f;
            goRect.position = mpos;
            Vector3 nmpos = goRect.anchoredPosition3D;
            nmpos.z = 0.0f;
            goRect.anchoredPosition3D = nmpos;
            go.SetActive(true);

            Image im = go.GetComponent<Image>();
            im.sprite = image.sprite;
            var BlackRect = BlackImage.transform as RectTransform;
            // Moving BlackImage to the end of its parent's children makes the UI draw it after its
            // siblings.
            BlackRect.SetAsLastSibling();
        }
        private void CreateSpriteMask(SpriteRenderer spriteRender)
        {
            var go = GameObject.Instantiate(SpritePrefab, SpriteRoot);
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            sr.sprite = spriteRender.sprite;

            var cam = GetCamOfGameObject(spriteRender.gameObject);
            var view = cam.worldToCameraMatrix;
            Vector3 s = view.MultiplyPoint(spriteRender.transform.position);
            Vector3 lossysCaleVector = spriteRender.transform.lossyScale;
            // The view-space position from the source camera is reused as a view-space position
            // for MaskCamera, so the copy keeps the same placement relative to its camera.
            sr.transform.position = MaskCamera.cameraToWorldMatrix.MultiplyPoint(s);
            sr.transform.localScale = lossysCaleVector;

            go.SetActive(true);
        }
    }
}
