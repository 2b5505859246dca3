/*
 * Drives one step of a tutorial overlay from its step data. Initialize stores the data and each
 * enable applies it, so Initialize must be called before the object is activated. On enable it
 * fills and places the dialog and avatar, limits chessboard input to the listed cells, and builds
 * highlight copies of those cells and of UI targets. It also spawns arrows on a delay schedule and
 * hands swap-hint cells to the level. Disabling or destroying the object runs Clear, which undoes
 * the board and input changes and removes the arrows and mask copies.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Game.UI;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace IxneLix.Common.Game
{
    public class TutorialStep : MonoBehaviour
    {
        public GameObject ArrowPrefab;
        public RectTransform CanvasTransform;
        public RectTransform DialogTransform;
        public RectTransform AvatarTransform;
        public RectTransform TextTransform;
        public GameObject SmallArrowObj;
        /// <summary>
        /// UI
        /// </summary>
        public Text Text;
        public Image Dialog;
        public Image Avatar;
        public CanvasGroup CanvasGroup;
        /// <summary>
        /// Set false on each enable and true only after dialog.duration seconds; OnClickArrow
        /// ignores clicks until then.
        /// </summary>
        private bool _enableClick;
        private PBTutorialSteps _stepData;
        public PBTutorialSteps StepData
        {
            get { return _stepData; }
        }
        /// <summary>
        /// 遮罩
        /// </summary>
        public Camera MaskCamera;
        public Transform ImageRoot;
        public Transform SpriteRoot;
        public GameObject ImagePrefab;
        public GameObject SpritePrefab;

        private List<GameObject> _arrowObjs;

        private Camera[] _cams;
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

        /// <summary>
        /// First camera whose culling mask includes the ChessBoard layer; the null check in Awake
        /// keeps the first match rather than the last. Arrows that point at cells convert positions
        /// through it.
        /// </summary>
        private Camera CellCamera;
        void Awake()
        {
            _cams = Camera.allCameras;
            int chessBoardLayer = LayerMask.NameToLayer("ChessBoard");
            for (int i = 0; i < _cams.Length; i++)
            {
                if (CellCamera == null && (_cams[i].cullingMask & (1 << chessBoardLayer)) != 0)
                {
                    CellCamera = _cams[i];
                }
            }
        }

        public void Initialize(PBTutorialSteps stepData)
        {
            _stepData = stepData;
        }

        void OnEnable()
        {
            // Without step data, as after HideAsync or before Initialize, enabling does nothing.
            if (_stepData == null)
            {
                return;
            }
            _enableClick = false;
            LevelController.Inst.Level.ChessBoard.TapOnBonus = _stepData.tap_on_bonus;
            MonoBehaviourSingle<UIManager>.instance.DisableInput = true;
            TextTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _stepData.dialog.text_width);

            Text.text = _stepData.dialog.text;
            // The sprite is set only when the loader invokes this callback.
            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(Dialog.mainTexture.name, _stepData.dialog.texture, delegate (Sprite sprite) {
                Dialog.sprite = sprite;
            });
            DialogTransform.anchoredPosition3D = new Vector2(_stepData.dialog.x, _stepData.dialog.y);
            SmallArrowObj.SetActive(_stepData.dialog.small_arrow);
            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(Avatar.mainTexture.name, _stepData.dialog.avatar, delegate (Sprite sprite) {
                Avatar.sprite = sprite;
            });
            AvatarTransform.localScale = Vector3.one *_stepData.dialog.avatar_scale;
            AvatarTransform.anchoredPosition3D = new Vector3(_stepData.dialog.avatar_x, _stepData.dialog.avatar_y, 0.0f); 
            StartCoroutine(DelayShowArrows(_stepData.arrows));

            var level = LevelController.Inst.Level;
            var chessboard = LevelController.Inst.Level.ChessBoard;
            level.ChessBoard.PushAssignedKiteFlyTarget(_stepData.kiteflys);
            // From here the board accepts input only on cells added to its enabled list; Clear
            // turns this off and empties the list.
            LevelController.Inst.Level.ChessBoard.UseOnlyEnableInputCell = true;
            for (int i = 0; i < _stepData.cells.Count; i++)
            {
                // Step data stores cell coordinates shifted by the board's offset, so subtracting
                // it gives the board index; cell_x 5 with offset_x 2 looks up column 3. Cells that
                // GetCell cannot find are skipped.
                var cell = chessboard.GetCell(_stepData.cells[i].cell_x - chessboard.Data.offset_x, _stepData.cells[i].cell_y - chessboard.Data.offset_y);
                if (cell == null) continue;
                // Locked cells still get a highlight copy but are not added to the input-enabled
                // set.
                if (!_stepData.cells[i].locked)
                {
                    LevelController.Inst.Level.ChessBoard.AddOnlyEnableInputCell(cell);
                }
                var obj = LevelDisplayController.Inst.GetCell(cell.Pos);
                if (obj != null)
                {
                    // The highlight copy uses the first SpriteRenderer found under the cell's
                    // display object.
                    SpriteRenderer sr = obj.GetComponentInChildren<SpriteRenderer>();
                    CreateSpriteMask(sr);
                }
            }


            ICell GiveTipsSwitchCell  =  null;    
            ICell GiveTipsToTargetCell =  null;   
            List<ICell> GiveTipsMatchThreeCells  = new List<ICell>();
            // This second pass assigns swap-hint roles by anim_type. TA_Rot cells form the
            // match-three group. TA_Down pairs the cell with its neighbour at y - 1, TA_Up at y +
            // 1, TA_Left at x - 1 and TA_Right at x + 1, and that neighbour may come back null. A
            // later directional entry overwrites an earlier one, so only the last reaches
            // SetCandidateCells.
            for (int i = 0; i < _stepData.cells.Count; i++)
            {
                var cell = chessboard.GetCell(_stepData.cells[i].cell_x - chessboard.Data.offset_x, _stepData.cells[i].cell_y - chessboard.Data.offset_y);
                if (cell == null) continue;

                if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Rot)
                {
                    GiveTipsMatchThreeCells.Add(cell);
                }
                else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Down)
                {
                    GiveTipsSwitchCell = cell;
                    GiveTipsToTargetCell = chessboard.GetCell(_stepData.cells[i].cell_x - chessboard.Data.offset_x, _stepData.cells[i].cell_y - 1 - chessboard.Data.offset_y);
                }
                else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Left)
                {
                    GiveTipsSwitchCell = cell;
                    GiveTipsToTargetCell = chessboard.GetCell(_stepData.cells[i].cell_x - 1 - chessboard.Data.offset_x, _stepData.cells[i].cell_y - chessboard.Data.offset_y);
                }
                else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Right)
                {
                    GiveTipsSwitchCell = cell;
                    GiveTipsToTargetCell = chessboard.GetCell(_stepData.cells[i].cell_x + 1 - chessboard.Data.offset_x, _stepData.cells[i].cell_y - chessboard.Data.offset_y);
                }
                else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Up)
                {
                    GiveTipsSwitchCell = cell;
                    GiveTipsToTargetCell = chessboard.GetCell(_stepData.cells[i].cell_x - chessboard.Data.offset_x, _stepData.cells[i].cell_y + 1 - chessboard.Data.offset_y);
                }

            }
            // Both cells stay null and the list stays empty when no listed cell has one of these
            // anim_types.
            LevelController.Inst.SwapTips.SetCandidateCells(GiveTipsSwitchCell,GiveTipsToTargetCell,GiveTipsMatchThreeCells);
            // Fades in over half a second; Clear has reset alpha to 0, so each enable fades in
            // from transparent.
            CanvasGroup.DOFade(1.0f, 0.5f);
            StartCoroutine(DelayEnableClick());
        }

        IEnumerator DelayEnableClick()
        {
            yield return new WaitForSeconds(_stepData.dialog.duration);
            _enableClick = true;
        }

        /// <summary>
        /// Arrows spawn in order of their delay, and each wait is the gap since the previous arrow:
        /// delays 0.5, 0.5 and 2 wait 0.5, 0 and 1.5 seconds. The list is copied before sorting, so
        /// the step data keeps its order.
        /// </summary>
        IEnumerator DelayShowArrows(List<PBTutorialArrows> arrows)
        {
            ChessBoard chessBoard = LevelController.Inst.Level.ChessBoard;
            List<PBTutorialArrows> tmp = new List<PBTutorialArrows>(arrows);
            tmp.Sort((PBTutorialArrows a, PBTutorialArrows b) =>
            {
                return a.delay.CompareTo(b.delay);
            });
            float accdelay = 0.0f;
            for (int i = 0; i < tmp.Count; i++)
            {
                yield return new WaitForSeconds(tmp[i].delay - accdelay);
                accdelay = tmp[i].delay;
                var arrowObj = Instantiate(ArrowPrefab);
                // A failed instantiate stops all remaining arrows from being spawned.
                if (arrowObj == null)
                {
                    break;
                }
                if (_arrowObjs == null)
                {
                    _arrowObjs = new List<GameObject>();
                }
                _arrowObjs.Add(arrowObj);  
                arrowObj.transform.SetParent(CanvasTransform);
                arrowObj.transform.localScale = Vector3.one * tmp[i].scale;
                arrowObj.transform.localRotation = Quaternion.Euler(0, 0, tmp[i].angle); 
                Vector3 screenPos = Vector3.zero;
                // The position comes from the cell's world position when is_point_cell is set,
                // otherwise from the named UI object; with neither, it stays at the screen origin
                // before the offset is added.
                if (tmp[i].is_point_cell)
                {
                    var pos = LevelDisplayController.Inst.GetPos(tmp[i].cell_x - chessBoard.Data.offset_x, tmp[i].cell_y - chessBoard.Data.offset_y);
                    screenPos = CellCamera.WorldToScreenPoint(pos);
                    screenPos.z = 0.0f;
                }
                else if(!string.IsNullOrEmpty(tmp[i].ui_obj))
                {
                    Transform uiTransform = null;
                    var canvass = GameObject.FindObjectsOfType<Canvas>();
                    for (int j = 0; j < canvass.Length;j++ )
                    {
                        // The canvas named Canvas is searched under its Canvas0 child, and any
                        // other canvas by the path as given. The first canvas with a match wins.
                        if (canvass[j].name.Equals("Canvas"))
                        {
                            uiTransform = canvass[j].transform.Find("Canvas0/"+tmp[i].ui_obj);
                        }
                        else
                        {
                            uiTransform = canvass[j].transform.Find(tmp[i].ui_obj);

                        }


                      if (uiTransform != null)
                        {
                            break;
                        }
                    }
                    if (uiTransform != null)
                    {
                        // UI targets also get a highlight copy built from the first Image on the
                        // object or its children.
                        Image im = uiTransform.GetComponentInChildren<Image>();
                        if (im != null)
                        {
                            CreateImageMask(im);
                        }
                        Camera cam = GetCamOfGameObject(uiTransform.gameObject);
                        if(cam != null)
                        {
                            screenPos = cam.WorldToScreenPoint(uiTransform.position);
                            screenPos.z = 0.0f;
                        }
                    }
                }
                RectTransform rt = arrowObj.GetComponent<RectTransform>();
                // Screen pixel coordinates plus the configured offset are written directly as the
                // arrow's anchored position.
                rt.anchoredPosition3D = new Vector3(screenPos.x + tmp[i].offset_x, screenPos.y + tmp[i].offset_y, 0.0f);
            }
        }

        void OnDisable()
        {
            Clear();
        }

        void OnDestroy()
        {
            Clear();
        }

        /// <summary>
        /// Runs from both OnDisable and OnDestroy, so destroying an active object passes through it
        /// twice.
        /// </summary>
        void Clear()
        {
            // Level-side resets are skipped when LevelController.IsNull reports no instance, and
            // UI input is then not re-enabled either.
            if (!LevelController.IsNull &&
                LevelController.Inst.SwapTips != null)
            {
                LevelController.Inst.SwapTips.ClearCandidateCells();
            }
            CanvasGroup.alpha = 0.0f;
            ClearMask();
            if (!LevelController.IsNull)
            {
                MonoBehaviourSingle<UIManager>.instance.DisableInput = false;
                // TapOnBonus is restored to true, not to the value it had before the step.
                LevelController.Inst.Level.ChessBoard.TapOnBonus = true;
                LevelController.Inst.Level.ChessBoard.UseOnlyEnableInputCell = false;
                LevelController.Inst.Level.ChessBoard.ClearOnlyEnableInputCell();
            }
            if(_arrowObjs != null)
            {
                for (int i = 0; i < _arrowObjs.Count; i++)
                {
                    DestroyImmediate(_arrowObjs[i]);
                }
                _arrowObjs.Clear();
            }
           
        }
        /// <summary>
        /// Advances the tutorial only when clicks are enabled and the step's finish type is
        /// TS_Click; other finish types ignore the click.
        /// </summary>
        public void OnClickArrow()
        {
            if (!_enableClick)
            {
                return;
            }
            if (_stepData != null && _stepData.finish_type == ETutorialStepFinishType.TS_Click)
            {
                AppFacade.Instance.TutorialManager.NextTutorial();
            }
        }

        /// <summary>
        /// Clearing the step data first makes any later OnEnable or OnClickArrow do nothing;
        /// DOTween calls onCompleted when the half-second fade to 0 ends.
        /// </summary>
        public void HideAsync(TweenCallback onCompleted)
        {
            _stepData = null;
            var run = CanvasGroup.DOFade(0.0f, 0.5f);
            run.onComplete = onCompleted;
        }

        /// <summary>
        /// Destroy takes effect only at the end of the frame, so the children are also detached to
        /// leave both roots empty at once.
        /// </summary>
        private void ClearMask()
        {
            foreach (Transform child in ImageRoot)
            {
                GameObject.Destroy(child.gameObject);
            }
            ImageRoot.DetachChildren();
            foreach (Transform child in SpriteRoot)
            {
                GameObject.Destroy(child.gameObject);
            }
            SpriteRoot.DetachChildren();
        }

        private void CreateImageMask(Image image)
        {
            var cam = GetCamOfGameObject(image.gameObject);
            var rect = image.gameObject.transform as RectTransform;
            // The position goes to screen space through the source's camera and back to world
            // space through MaskCamera, so the copy appears at the same screen spot; z is zeroed
            // in the world position and again in the anchored position.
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
        }

        private void CreateSpriteMask(SpriteRenderer spriteRender)
        {
            var go = GameObject.Instantiate(SpritePrefab, SpriteRoot);
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            sr.sprite = spriteRender.sprite;

            var cam = GetCamOfGameObject(spriteRender.gameObject);
            var view = cam.worldToCameraMatrix;
            // The position is moved into the source camera's view space and out again through
            // MaskCamera. The source's world-space scale becomes the copy's local scale.
            Vector3 s = view.MultiplyPoint(spriteRender.transform.position);
            Vector3 lossysCaleVector = spriteRender.transform.lossyScale;
            sr.transform.position = MaskCamera.cameraToWorldMatrix.MultiplyPoint(s);
            sr.transform.localScale = lossysCaleVector;
            
            go.SetActive(true);
        }
    }
}
