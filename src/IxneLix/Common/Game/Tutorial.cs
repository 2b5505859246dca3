/*
 * Shows one tutorial step over a running level once Initialize has stored its step data and the
 * object is enabled. It fills the dialog from that data, limits chessboard input to the listed
 * unlocked cells, tags the materials of highlighted cells and of pointed-at UI graphics with
 * RenderType "Mask", gives swap and rotate hint cells to SwapTips, and spawns arrows one by one
 * after their delays. Clicks count only after the dialog duration, and a click on a TS_Click step
 * asks TutorialManager to advance. Clear runs on disable and destroy: it restores the recorded
 * tags and materials, lifts the input limits, destroys the arrows and drops the step data.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class Tutorial : MonoBehaviour
    {
        /// <summary>
        /// Pairs a renderer material with the RenderType tag it had before being tagged "Mask", so
        /// ClearOverrideMaterials can put the old tag back.
        /// </summary>
        struct OverrideMaterial
        {
            public Material Mat;
            public string RenderType;
        }

        /// <summary>
        /// Pairs a UI graphic with the material it had before ReplacedUIMat was assigned, and that
        /// material's earlier RenderType tag.
        /// </summary>
        struct UIOverrideMaterial
        {
            public UnityEngine.UI.Graphic Graphic;
            public Material Material;
            public string RenderType;
        }

        /// <summary>
        /// Set in Awake to the first camera in Camera.allCameras whose culling mask includes the
        /// ChessBoard layer; DelayShowArrows uses it to project cell positions to the screen.
        /// </summary>
        Camera CellCamera;
        Camera UICamera;

        public GameObject ArrowPrefab;

        public RectTransform CanvasTransform;
        public RectTransform DialogTransform;
        public RectTransform AvatarTransform;
        public RectTransform TextTransform;

        public GameObject SmallArrowObj;
        public UnityEngine.UI.Text Text;
        public UnityEngine.UI.Image Dialog;
        public UnityEngine.UI.Image Avatar;
        public CanvasGroup CanvasGroup;

        /// <summary>
        /// False from OnEnable until DelayEnableClick has waited out the dialog duration;
        /// OnClickArrow ignores clicks while it is false.
        /// </summary>
        bool _enableClick = false;

        PBTutorialSteps _stepData;

        public PBTutorialSteps StepData
        {
            get { return _stepData; }
        }

        Material _replacedUIMat = null;

        /// <summary>
        /// Built on first use from the Custom/UITutorialMask shader and tagged "Mask". Graphics are
        /// compared to it by reference, so a graphic is swapped and recorded only once.
        /// </summary>
        public Material ReplacedUIMat
        {
            get
            {
                if (_replacedUIMat == null)
                {
                    _replacedUIMat = new Material(Shader.Find("Custom/UITutorialMask"));
                    _replacedUIMat.SetOverrideTag("RenderType", "Mask");
                }
                return _replacedUIMat;
            }
        }

        List<OverrideMaterial> _overrideMaterials;

        List<UIOverrideMaterial> _uiOverrideMaterials;

        List<GameObject> _arrowObjs;

        /// <summary>
        /// Found by name in Awake. OnEnable uses it without a null check, so a step needs a
        /// CanvasTutorialUIMask object with a Canvas in the scene.
        /// </summary>
        Canvas _uiMaskCanvas = null;

        /// <summary>
        /// Snapshot of the enabled cameras taken in Awake; cameras enabled later are not searched
        /// by GetCamOfLayerMask.
        /// </summary>
        Camera[] _cams;

        /// <summary>
        /// Returns the first camera in the snapshot whose culling mask contains the layer bit, or
        /// null. Example: layer 5 tests bit 1 &lt;&lt; 5 = 32 of each mask.
        /// </summary>
        Camera GetCamOfLayerMask(int layer)
        {
            for (int i = 0; i < _cams.Length; ++i)
            {
                if ((_cams[i].cullingMask & (1 << layer)) != 0)
                {
                    return _cams[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Each camera field is null-checked before assignment, so each takes only the first
        /// matching camera.
        /// </summary>
        void Awake()
        {
            _cams = Camera.allCameras;
            int a = LayerMask.NameToLayer("ChessBoard");
            int b = LayerMask.NameToLayer("UI");
            for (int i = 0; i < _cams.Length; ++i)
            {
                if ((CellCamera == null) && ((_cams[i].cullingMask & (1 << a)) != 0))
                {
                    CellCamera = _cams[i];
                }
                if ((UICamera == null) && ((_cams[i].cullingMask & (1 << b)) != 0))
                {
                    UICamera = _cams[i];
                }
            }

            GameObject maskCanvas = GameObject.Find("CanvasTutorialUIMask");
            if (maskCanvas != null)
            {
                _uiMaskCanvas = maskCanvas.GetComponent<Canvas>();
            }
        }

        /// <summary>
        /// Must be called before the object is activated, because OnEnable does nothing without
        /// step data and Clear resets it to null.
        /// </summary>
        public void Initialize(PBTutorialSteps stepData)
        {
            _stepData = stepData;
        }

        void OnEnable()
        {
            if (_stepData == null)
            {
                return;
            }

            // Reset on each enable, so a step shown again waits the full dialog duration before it
            // accepts clicks.
            _enableClick = false;

            SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.TapOnBonus = _stepData.tap_on_bonus;

            // Removes whatever an earlier step left on the mask canvas. Destroy only takes effect
            // at the end of the frame, so DetachChildren below takes the children out of the
            // hierarchy at once.
            foreach (Transform child in _uiMaskCanvas.transform)
            {
                Destroy(child.gameObject);
            }

            _uiMaskCanvas.transform.DetachChildren();

            TextTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _stepData.dialog.text_width);
            Text.text = _stepData.dialog.text;
            // The sprite is assigned in the callback, whenever UIResMgr invokes it, not
            // necessarily before OnEnable returns.
            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(Dialog.mainTexture.name, _stepData.dialog.texture, (Sprite sprite) =>
                            {
                                Dialog.sprite = sprite;
                            });

            DialogTransform.anchoredPosition3D = new Vector2(_stepData.dialog.x, _stepData.dialog.y);
            SmallArrowObj.SetActive(_stepData.dialog.small_arrow);

            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(Avatar.mainTexture.name, _stepData.dialog.avatar, (Sprite sprite) =>
                            {
                                Avatar.sprite = sprite;
                            });

            AvatarTransform.localScale = Vector3.one * _stepData.dialog.avatar_scale;
            AvatarTransform.anchoredPosition3D = new Vector3(_stepData.dialog.avatar_x, _stepData.dialog.avatar_y, 0);

            StartCoroutine(DelayShowArrows(_stepData.arrows));

            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

            chessBoard.PushAssignedKiteFlyTarget(_stepData.kiteflys);

            // Restricted input is switched on before the loop adds cells. Locked cells are still
            // highlighted but are not added, so they take no input.
            SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.UseOnlyEnableInputCell = true;
            for (int i = 0; i < _stepData.cells.Count; ++i)
            {
                // Step data holds board coordinates, and subtracting the board offsets gives
                // GetCell's indices. Example: cell_x 5 with offset_x 2 gives column 3.
                ICell cell = chessBoard.GetCell(_stepData.cells[i].cell_x - chessBoard.Data.offset_x, _stepData.cells[i].cell_y - chessBoard.Data.offset_y);
                if (cell != null)
                {
                    if (!_stepData.cells[i].locked)
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.AddOnlyEnableInputCell(cell);
                    }

                    GameObject obj = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetCell(cell.Pos);
                    if (obj != null)
                    {
                        Renderer[] render = obj.GetComponentsInChildren<Renderer>();
                        for (int j = 0; j < render.Length; ++j)
                        {
                            // Tags every material of every renderer under the cell's display
                            // object, so the mask cameras' replacement pass, which selects shaders
                            // by RenderType, draws them as Mask.
                            AddOverrideMaterials(render[j].materials);
                        }
                    }
                }
            }

            // s and t are the source and target of a single swap hint, and rs collects cells with
            // the rotate hint. If several cells have a direction, the last one in the list wins.
            ICell s = null;
            ICell t = null;
            List<ICell> rs = new List<ICell>();

            for (int i = 0; i < _stepData.cells.Count; ++i)
            {
                ICell cell = chessBoard.GetCell(_stepData.cells[i].cell_x - chessBoard.Data.offset_x, _stepData.cells[i].cell_y - chessBoard.Data.offset_y);
                if (cell != null)
                {
                    if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Rot)
                    {
                        rs.Add(cell);
                    }
                    else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Down)
                    {
                        s = cell;
                        // Down pairs the cell with the one whose y is one lower. Example: (4,6)
                        // pairs with (4,5); Up would pair it with (4,7).
                        t = chessBoard.GetCell(_stepData.cells[i].cell_x - chessBoard.Data.offset_x, _stepData.cells[i].cell_y - 1 - chessBoard.Data.offset_y);
                    }
                    else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Left)
                    {
                        s = cell;
                        t = chessBoard.GetCell(_stepData.cells[i].cell_x - 1 - chessBoard.Data.offset_x, _stepData.cells[i].cell_y - chessBoard.Data.offset_y);
                    }
                    else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Right)
                    {
                        s = cell;
                        t = chessBoard.GetCell(_stepData.cells[i].cell_x + 1 - chessBoard.Data.offset_x, _stepData.cells[i].cell_y - chessBoard.Data.offset_y);
                    }
                    else if (_stepData.cells[i].anim_type == ETutorialAnimType.TA_Up)
                    {
                        s = cell;
                        t = chessBoard.GetCell(_stepData.cells[i].cell_x - chessBoard.Data.offset_x, _stepData.cells[i].cell_y + 1 - chessBoard.Data.offset_y);
                    }
                }
            }

            LevelController.Inst.SwapTips.SetCandidateCells(s, t, rs);





            // Fades in over half a second; Clear sets alpha back to 0, so each step starts hidden.
            CanvasGroup.DOFade(1, 0.5f);


            StartCoroutine(DelayEnableClick());
        }

        IEnumerator DelayEnableClick()
        {
            yield return new WaitForSeconds(_stepData.dialog.duration);
            _enableClick = true;
        }

        /// <summary>
        /// Shows arrows in order of rising delay, each delay counted from the start of the
        /// coroutine, by waiting the delay minus the previous one. Example: delays 0.5, 2 and 1
        /// sort to 0.5, 1, 2, giving waits of 0.5, 0.5 and 1 seconds.
        /// </summary>
        IEnumerator DelayShowArrows(List<PBTutorialArrows> arrows)
        {
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

            // Sorting a copy leaves the order of the step data's own list unchanged.
            List<PBTutorialArrows> tmp = new List<PBTutorialArrows>(arrows);
            tmp.Sort((PBTutorialArrows a, PBTutorialArrows b) =>
            {
                return a.delay.CompareTo(b.delay);
            });

            float accdelay = 0f;

            for (int i = 0; i < tmp.Count; ++i)
            {
                yield return new WaitForSeconds(tmp[i].delay - accdelay);
                accdelay = tmp[i].delay;

                GameObject arrowObj = Instantiate(ArrowPrefab);
                if (arrowObj == null)
                {
                    break;
                }

                if (_arrowObjs == null)
                {
                    _arrowObjs = new List<GameObject>();
                }

                _arrowObjs.Add(arrowObj);

                // Arrows are children of the tutorial canvas, and their anchored position is set
                // from the screen coordinates worked out below.
                arrowObj.transform.SetParent(CanvasTransform);
                arrowObj.transform.localScale = Vector3.one * tmp[i].scale;
                arrowObj.transform.localRotation = Quaternion.Euler(0, 0, tmp[i].angle);

                Vector3 screenPos = Vector3.zero;
                // Cell arrows use the cell's world position projected by CellCamera, with the
                // depth set to zero.
                if (tmp[i].is_point_cell)
                {
                    Vector3 wp = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(tmp[i].cell_x - chessBoard.Data.offset_x, tmp[i].cell_y - chessBoard.Data.offset_y);
                    screenPos = CellCamera.WorldToScreenPoint(wp);
                    screenPos.z = 0;
                }
                else
                {
                    // The target is looked up by path under each canvas, under "Canvas0/" for the
                    // canvas named Canvas, and the first hit wins. If no canvas has it, the arrow
                    // stays at screen origin plus its offset.
                    if (!string.IsNullOrEmpty(tmp[i].ui_obj))
                    {
                        //找到对应Camera 计算相对UI Camera的world space mat to screen space world
                        Transform t = null;
                        Canvas[] cs = GameObject.FindObjectsOfType<Canvas>();
                        for (int j = 0; j < cs.Length; j++)
                        {
                            if (cs[j].name.Equals("Canvas"))
                            {
                                t = cs[j].transform.Find("Canvas0/" + tmp[i].ui_obj);
                            }
                            else
                            {
                                t = cs[j].transform.Find(tmp[i].ui_obj);
                            }
                            if (t != null)
                            {
                                break;
                            }
                        }

                        if (t != null)
                        {
                            // Projects with whichever camera renders the target's layer; if no
                            // camera in the snapshot does, screenPos stays zero.
                            Camera cam = GetCamOfLayerMask(t.gameObject.layer);
                            if (cam != null)
                            {
                                screenPos = cam.WorldToScreenPoint(t.position);
                            }

                            UnityEngine.UI.Graphic graphic = t.GetComponent<UnityEngine.UI.Graphic>();
                            // The former material and its tag are recorded before the swap, so
                            // ClearUIOverrideMaterials can restore both.
                            if (graphic != null && graphic.material != ReplacedUIMat)
                            {
                                AddUIOverrideMaterials(graphic);
                                graphic.material = ReplacedUIMat;
                            }
                        }
                    }
                }


                RectTransform arrowRect = arrowObj.GetComponent<RectTransform>();
                // The offsets shift the arrow in the same units as the projected screen position.
                arrowRect.anchoredPosition3D = new Vector3(screenPos.x + tmp[i].offset_x, screenPos.y + tmp[i].offset_y, 0);
            }
        }

        /// <summary>
        /// Records the graphic's current material and its RenderType, then tags that material
        /// "Mask" as well; the caller then assigns ReplacedUIMat to the graphic.
        /// </summary>
        void AddUIOverrideMaterials(UnityEngine.UI.Graphic graphics)
        {
            if (_uiOverrideMaterials == null)
            {
                _uiOverrideMaterials = new List<UIOverrideMaterial>();
            }
            Material material = graphics.material;
            UIOverrideMaterial om = new UIOverrideMaterial();
            om.Graphic = graphics;
            om.Material = material;
            om.RenderType = graphics.material.GetTag("RenderType", false);
            graphics.material.SetOverrideTag("RenderType", "Mask");

            _uiOverrideMaterials.Add(om);
        }

        /// <summary>
        /// Each graphic's material is put back first, because the tag is then set on whatever
        /// material is assigned.
        /// </summary>
        void ClearUIOverrideMaterials()
        {
            if (_uiOverrideMaterials != null)
            {
                for (int i = 0; i < _uiOverrideMaterials.Count; ++i)
                {
                    _uiOverrideMaterials[i].Graphic.material = _uiOverrideMaterials[i].Material;
                    _uiOverrideMaterials[i].Graphic.material.SetOverrideTag("RenderType", _uiOverrideMaterials[i].RenderType);
                }
                _uiOverrideMaterials.Clear();
            }
        }

        /// <summary>
        /// Records each material's current RenderType before overwriting it with "Mask", so
        /// ClearOverrideMaterials can restore it.
        /// </summary>
        void AddOverrideMaterials(Material[] mats)
        {
            if (_overrideMaterials == null)
            {
                _overrideMaterials = new List<OverrideMaterial>();
            }
            for (int i = 0; i < mats.Length; ++i)
            {
                string tmp = mats[i].GetTag("RenderType", false);
                _overrideMaterials.Add(new OverrideMaterial { Mat = mats[i], RenderType = tmp });
                mats[i].SetOverrideTag("RenderType", "Mask");
            }
        }

        void ClearOverrideMaterials()
        {
            if (_overrideMaterials != null)
            {
                for (int i = 0; i < _overrideMaterials.Count; ++i)
                {
                    _overrideMaterials[i].Mat.SetOverrideTag("RenderType", _overrideMaterials[i].RenderType);
                }
                _overrideMaterials.Clear();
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
        /// Runs on both disable and destroy. The part guarded by _stepData runs only once per step,
        /// and later calls only clear the swap tips and zero the alpha.
        /// </summary>
        void Clear()
        {
            if ((!SingletonDestroyOnLoad<LevelController>.IsNull) && (SingletonDestroyOnLoad<LevelController>.Inst.SwapTips != null))
            {
                LevelController.Inst.SwapTips.ClearCandidateCells();
            }

            CanvasGroup.alpha = 0;

            if (_stepData != null)
            {
                ClearUIOverrideMaterials();
                ClearOverrideMaterials();

                if (!SingletonDestroyOnLoad<LevelController>.IsNull)
                {
                    // Lifts the limits set in OnEnable. TapOnBonus goes back to true, whatever
                    // value it had before the step.
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.TapOnBonus = true;
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.UseOnlyEnableInputCell = false;
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.ClearOnlyEnableInputCell();
                }

                if (_arrowObjs != null)
                {
                    for (int i = 0; i < _arrowObjs.Count; ++i)
                    {
                        // DestroyImmediate removes the arrows in this frame, so a step enabled
                        // right after does not show them.
                        DestroyImmediate(_arrowObjs[i]);
                    }
                    _arrowObjs.Clear();
                }

                _stepData = null;
            }
        }

        /// <summary>
        /// Called from the mask image's pointer handler. It does nothing before the dialog duration
        /// has passed, and only TS_Click steps advance from here.
        /// </summary>
        public void OnClickArrow()
        {
            if (!_enableClick)
            {
                return;
            }
            if (_stepData.finish_type == ETutorialStepFinishType.TS_Click)
            {
                AppFacade.Instance.TutorialManager.NextTutorial();
            }
        }

        /// <summary>
        /// Polls once per frame until the half-second fade-out reports completion, then deactivates
        /// the object, which runs OnDisable and Clear.
        /// </summary>
        public IEnumerator HideAsync()
        {
            bool keepWaiting = true;
            var tweener = CanvasGroup.DOFade(0, 0.5f);
            tweener.onComplete = () =>
            {
                keepWaiting = false;
            };
            while (keepWaiting)
            {
                yield return null;
            }

            gameObject.SetActive(false);
        }
    }
}
