/*
 * Keeps a set of three UI handles (a center marker and two corner markers) for each camera region
 * reported by EditorCameraManager, and draws each region in _cameras as a tinted quad over the
 * grid panel. Start subscribes to the manager's add, remove, clear, rect-change and clear-current
 * events and to brush changes, and OnDestroy unsubscribes them. Handle objects are popped from
 * three prefab pools and pushed back when a camera is removed or all are cleared. Dragging a
 * handle calls camera.UpdateRect, but handle positions are only refreshed in OnCameraRectChange.
 * The selection lives in _currentCameraView and is mirrored into the manager's CurrentCamera by
 * SelectCameraView, and handles take input only while the camera brush is active.
 */
using IxneLix.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorGridCameraPanel : MonoBehaviour
    {
        /// <summary>
        /// Cyan at 0.4 alpha marks unselected handles and quads, and SELECT_COLOR uses the same hue
        /// at 0.8 alpha, so selection only changes opacity.
        /// </summary>
        private static Color UNSELECT_COLOR = new Color(0, 1, 1, 0.4f);
        private static Color SELECT_COLOR = new Color(0, 1, 1, 0.8f);

        public EditorGridPanel GridPanel;

        /// <summary>
        /// Entries are added in OnCameraAdd and dropped in OnCameraRemove and OnCameraClear, so
        /// this holds only cameras announced through those events.
        /// </summary>
        private Dictionary<EditorCamera, CameraView> _cameraViews = new Dictionary<EditorCamera, CameraView>();
        /// <summary>
        /// Snapshot of the manager's Cameras array, refreshed on add and remove and set to null on
        /// clear. OnGUI draws from this array, not from _cameraViews.
        /// </summary>
        private EditorCamera[] _cameras;

        /// <summary>
        /// One pool per handle prefab: _pool0 for center markers, _pool1 for Corner0 at (StartX,
        /// EndY), and _pool2 for Corner1 at (EndX, StartY).
        /// </summary>
        private EditorGameObjectPool _pool0;
        private EditorGameObjectPool _pool1;
        private EditorGameObjectPool _pool2;
        private GameObject _prefab0;
        private GameObject _prefab1;
        private GameObject _prefab2;
        /// <summary>
        /// Cell size from EditorUIConfig, used to place handles in panel-local units. Center drags
        /// instead divide by GridPanel.RuntimeGridSize, the on-screen cell size.
        /// </summary>
        private Vector2 _originGridSize;
        private CameraView _currentCameraView;

        private class CameraView
        {
            public GameObject Center;
            public GameObject Corner0;
            public GameObject Corner1;

            public EditorCamera Camera;

            public Image ImageCenter;
            public Image ImageCorner0;
            public Image ImageCorner1;

            public EventTrigger EventTriggerCenter;
            public EventTrigger EventTriggerCorner0;
            public EventTrigger EventTriggerCorner1;

            public Text TextCenter;
        }

        /// <summary>
        /// The pools and _originGridSize must exist before the first OnCameraAdd, because the
        /// create methods pop from the pools and place handles with the grid size.
        /// </summary>
        private void Start()
        {
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraAdd += OnCameraAdd;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraRemove += OnCameraRemove;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraClear += OnCameraClear;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraRectChange += OnCameraRectChange;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraClearCurrent += OnCameraClearCurrent;
            EditorBrush.OnBrushChange += OnBrushChange;
            _prefab0 = Resources.Load("Extension/UICamera") as GameObject;
            _pool0 = new EditorGameObjectPool(_prefab0);
            _prefab1 = Resources.Load("Extension/UICameraCorner0") as GameObject;
            _pool1 = new EditorGameObjectPool(_prefab1);
            _prefab2 = Resources.Load("Extension/UICameraCorner1") as GameObject;
            _pool2 = new EditorGameObjectPool(_prefab2);

            this._originGridSize = new Vector2(EditorUIConfig.Inst.GridSize, EditorUIConfig.Inst.GridSize);
            _currentCameraView = null;
        }

        private void OnDestroy()
        {
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraAdd -= OnCameraAdd;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraRemove -= OnCameraRemove;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraClear -= OnCameraClear;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraRectChange -= OnCameraRectChange;
            SingletonBase<EditorCameraManager>.GetInstance().OnCameraClearCurrent -= OnCameraClearCurrent;
            EditorBrush.OnBrushChange -= OnBrushChange;
        }

        /// <summary>
        /// Turns all handle triggers on only when the new brush is the camera brush. Any other
        /// brush, or none, disables them and drops the selection, which also sets the manager's
        /// CurrentCamera to null.
        /// </summary>
        void OnBrushChange(EditorBrush oldBrush, EditorBrush newBrush)
        {
            if (newBrush != null && newBrush.BrushType == IxneLix.Common.Config.EChipType.CT_Camera)
            {
                foreach (CameraView cv in _cameraViews.Values)
                {
                    cv.EventTriggerCenter.enabled = true;
                    cv.EventTriggerCorner0.enabled = true;
                    cv.EventTriggerCorner1.enabled = true;
                }
            }
            else
            {
                foreach (CameraView cv in _cameraViews.Values)
                {
                    cv.EventTriggerCenter.enabled = false;
                    cv.EventTriggerCorner0.enabled = false;
                    cv.EventTriggerCorner1.enabled = false;
                }
                if (_currentCameraView != null)
                {
                    SelectCameraView(null);
                }
            }
        }

        /// <summary>
        /// When the camera already has an entry, the same CameraView is reused and fresh handles
        /// are popped and assigned over its references.
        /// </summary>
        private void OnCameraAdd(EditorCamera camera)
        {
            // 将所有摄像机保存到本窗口内
            _cameras = SingletonBase<EditorCameraManager>.GetInstance().Cameras;
            CameraView cv;
            if (!_cameraViews.TryGetValue(camera, out cv))
            {
                cv = new CameraView();
                _cameraViews.Add(camera, cv);
            }
            cv.Camera = camera;

            // Each create method pops a pooled object, places it from the camera's current rect,
            // and wires pointer callbacks that capture this camera and cv.
            cv.Center = CreateCenter(camera, cv);
            cv.Corner0 = CreateCorner0(camera, cv);
            cv.Corner1 = CreateCorner1(camera, cv);

            cv.ImageCenter = cv.Center.GetComponent<Image>();
            cv.ImageCorner0 = cv.Corner0.GetComponent<Image>();
            cv.ImageCorner1 = cv.Corner1.GetComponent<Image>();

            cv.EventTriggerCenter = cv.Center.GetComponent<EventTrigger>();
            cv.EventTriggerCorner0 = cv.Corner0.GetComponent<EventTrigger>();
            cv.EventTriggerCorner1 = cv.Corner1.GetComponent<EventTrigger>();

            // The label shows the manager's index for this camera. The center prefab needs a child
            // named "Text"; otherwise Find returns null and this line throws.
            cv.TextCenter = cv.Center.transform.Find("Text").GetComponent<Text>();
            cv.TextCenter.text = SingletonBase<EditorCameraManager>.GetInstance().GetCameraIdx(camera).ToString();

            // New handles start unselected, and SelectCameraView below recolors them if the camera
            // brush is active.
            cv.ImageCenter.color = UNSELECT_COLOR;
            cv.ImageCorner0.color = UNSELECT_COLOR;
            cv.ImageCorner1.color = UNSELECT_COLOR;
            cv.TextCenter.color = UNSELECT_COLOR;
            
            // While the camera brush is in use, a newly added camera becomes the selection at
            // once.
            if (EditorBrush.Current != null && EditorBrush.Current.BrushType == IxneLix.Common.Config.EChipType.CT_Camera)
            {
                cv.EventTriggerCenter.enabled = true;
                cv.EventTriggerCorner0.enabled = true;
                cv.EventTriggerCorner1.enabled = true;

                this.SelectCameraView(cv);
            }
            else
            {
                cv.EventTriggerCenter.enabled = false;
                cv.EventTriggerCorner0.enabled = false;
                cv.EventTriggerCorner1.enabled = false;
            }
        }

        /// <summary>
        /// Returns the removed camera's handles to their pools and relabels the remaining views.
        /// The selection is nulled directly rather than through SelectCameraView, so no colors are
        /// reset and CurrentCamera is not written here.
        /// </summary>
        private void OnCameraRemove(EditorCamera camera)
        {
            // 将所有摄像机保存到本窗口内
            _cameras = SingletonBase<EditorCameraManager>.GetInstance().Cameras;
            // 如果删除的是当前选中的摄像机，则当前摄像机句柄为空
            if (_currentCameraView != null && _currentCameraView.Camera == camera)
            {
                _currentCameraView = null;
            }

            CameraView cv;
            if (_cameraViews.TryGetValue(camera, out cv))
            {
                cv.Camera = null;
                _pool0.Push(cv.Center);
                _pool1.Push(cv.Corner0);
                _pool2.Push(cv.Corner1);
                _cameraViews.Remove(camera);
            }
            // Indices from GetCameraIdx can shift after a removal, so every remaining label is
            // rewritten.
            foreach (var cv2 in _cameraViews.Values)
            {
                cv2.TextCenter.text = SingletonBase<EditorCameraManager>.GetInstance().GetCameraIdx(cv2.Camera).ToString();
            }
        }

        /// <summary>
        /// Like removal, this nulls the selection directly, without recoloring or touching the
        /// manager's CurrentCamera.
        /// </summary>
        private void OnCameraClear()
        {
            if (_currentCameraView != null)
            {
                _currentCameraView = null;
            }

            foreach (CameraView cv in _cameraViews.Values)
            {
                _pool0.Push(cv.Center);
                _pool1.Push(cv.Corner0);
                _pool2.Push(cv.Corner1);
            }
            // Cleared after the loop, because changing a Dictionary while enumerating its Values
            // throws.
            this._cameraViews.Clear();

            // 重置所有摄像机到本窗口内
            _cameras = null;
        }

        /// <summary>
        /// Uses the same formulas as the create methods. Example: with a grid size of 40 and a rect
        /// from (2,1) to (5,3), the center lands at ((2+5)/2·40, (1+3)/2·40) = (140, 80), Corner0
        /// at (80, 120) and Corner1 at (200, 40).
        /// </summary>
        private void OnCameraRectChange(EditorCamera camera)
        {
            CameraView cv;
            if (_cameraViews.TryGetValue(camera, out cv))
            {
                Vector2 runtimeSize = GridPanel.RuntimeGridSize;
                RectTransform rectTransform;
                rectTransform = cv.Center.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(
                    (camera.StartX + camera.EndX) / 2f * _originGridSize.x,
                    (camera.StartY + camera.EndY) / 2f * _originGridSize.y
                );

                rectTransform = cv.Corner0.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(
                    (camera.StartX) * _originGridSize.x,
                    (camera.EndY) * _originGridSize.y
                );
                rectTransform = cv.Corner1.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(
                    (camera.EndX) * _originGridSize.x,
                    (camera.StartY) * _originGridSize.y
                );
            }
        }
        
        /// <summary>
        /// Goes through SelectCameraView, so the old handles are recolored and CurrentCamera
        /// becomes null.
        /// </summary>
        private void OnCameraClearCurrent()
        {
            SelectCameraView(null);
        }

        /// <summary>
        /// The center handle moves the whole rect. A right-button press removes the camera, and any
        /// other press selects it.
        /// </summary>
        private GameObject CreateCenter(EditorCamera camera, CameraView cv)
        {
            GameObject centerGO = _pool0.Pop();
            centerGO.SetActive(true);
            centerGO.transform.SetParent(transform);
            centerGO.transform.localScale = Vector3.one;

            RectTransform rectTransform = centerGO.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(
                (camera.StartX + camera.EndX) / 2f * _originGridSize.x,
                (camera.StartY + camera.EndY) / 2f * _originGridSize.y
            );

            EventTrigger evt = centerGO.GetComponent<EventTrigger>();
            if (evt == null)
            {
                evt = centerGO.AddComponent<EventTrigger>();
            }
            // A pooled object can still carry triggers wired to an earlier camera. Clearing them
            // stops those old closures from acting on it.
            evt.triggers.Clear();

            // Shared by the BeginDrag and drag closures: the pointer position and the rect corners
            // at the start of the drag.
            Vector2 beginDragPos = Vector2.zero;
            Vector2 beginAnchorPos = Vector2.zero;
            int startX = 0, startY = 0, endX = 0, endY = 0;
            // Offsets are measured from the drag start, not the previous event, so repeated Drag
            // calls don't accumulate, and the rect keeps its size. Example: with 32-pixel cells
            // and a pointer move of (70, -20), deltaX is 2.1875 and becomes 2, while deltaY is
            // -0.625 and becomes 0 because the int cast truncates toward zero. The rect shifts two
            // cells in x only.
            Action<Vector2> dragAction = (pos) =>
            {
                Vector2 delta = pos - beginDragPos;
                Vector2 runtimeSize = GridPanel.RuntimeGridSize;
                float deltaX = (delta.x / runtimeSize.x);
                float deltaY = (delta.y / runtimeSize.y);

                var idx1 = (int)deltaX;
                var idx2 = (int)deltaY;

                camera.UpdateRect(
                    startX + idx1,
                    startY + idx2,
                    endX + idx1,
                    endY + idx2
                );
            };

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback = new EventTrigger.TriggerEvent();
            // Right button asks the manager to remove this camera, and every other button selects
            // this view.
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                if (e.button == PointerEventData.InputButton.Right)
                {
                    SingletonBase<EditorCameraManager>.GetInstance().RemoveCamera(camera);
                }
                else
                {
                    SelectCameraView(cv);
                }
            });
            evt.triggers.Add(entry);
            // 拖拽开始
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.BeginDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            // Captures the pointer and the rect at drag start so that dragAction can offset from
            // them.
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                beginDragPos = e.position;
                beginAnchorPos = rectTransform.anchoredPosition;
                startX = camera.StartX;
                startY = camera.StartY;
                endX = camera.EndX;
                endY = camera.EndY;
            });
            evt.triggers.Add(entry);
            // 拖拽
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Drag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            // EndDrag applies dragAction once more with the release position.
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.EndDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            // Left enabled here, and OnCameraAdd then enables or disables it depending on the
            // current brush.
            evt.enabled = true;

            return centerGO;
        }

        /// <summary>
        /// Corner0 sits at (StartX, EndY). Dragging it snaps StartX and EndY to the cell under the
        /// pointer, while EndX and StartY stay fixed.
        /// </summary>
        private GameObject CreateCorner0(EditorCamera camera, CameraView cv)
        {
            GameObject cornerGO = _pool1.Pop();
            cornerGO.SetActive(true);
            cornerGO.transform.SetParent(transform);
            cornerGO.transform.localScale = Vector3.one;

            RectTransform rectTransform = cornerGO.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(
                (camera.StartX) * _originGridSize.x,
                (camera.EndY) * _originGridSize.y
            );

            EventTrigger evt = cornerGO.GetComponent<EventTrigger>();
            if (evt == null)
            {
                evt = cornerGO.AddComponent<EventTrigger>();
            }
            evt.triggers.Clear();

            // Positions where GetGridIdx returns false are ignored. The clamps keep StartX ≤ EndX
            // and EndY ≥ StartY, so the rect can shrink to one cell but never flips. Example: with
            // EndX 5 and StartY 1, a pointer over cell (7,0) clamps to (5,1).
            Action<Vector2> dragAction = (pos) =>
            {
                int startx, starty;
                if (GridPanel.GetGridIdx(pos, out startx, out starty))
                {
                    if (startx >= camera.EndX)
                    {
                        startx = camera.EndX;
                    }
                    if (starty <= camera.StartY)
                    {
                        starty = camera.StartY;
                    }
                    camera.UpdateRect(
                        startx,
                        camera.StartY,
                        camera.EndX,
                        starty
                    );
                }
            };

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                SelectCameraView(cv);
            });
            evt.triggers.Add(entry);
            // 拖拽开始
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.BeginDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            // Corner drags need no start snapshot, because dragAction reads the cell under the
            // pointer directly.
            entry.callback.AddListener((eventData) =>
            {
            });
            evt.triggers.Add(entry);
            // 拖拽
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Drag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.EndDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            evt.enabled = true;

            return cornerGO;
        }

        /// <summary>
        /// Corner1 mirrors Corner0: it sits at (EndX, StartY) and moves those two edges while
        /// StartX and EndY stay fixed.
        /// </summary>
        private GameObject CreateCorner1(EditorCamera camera, CameraView cv)
        {
            GameObject cornerGO = _pool2.Pop();
            cornerGO.SetActive(true);
            cornerGO.transform.SetParent(transform);
            cornerGO.transform.localScale = Vector3.one;

            RectTransform rectTransform = cornerGO.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(
                (camera.EndX) * _originGridSize.x,
                (camera.StartY) * _originGridSize.y
            );

            EventTrigger evt = cornerGO.GetComponent<EventTrigger>();
            if (evt == null)
            {
                evt = cornerGO.AddComponent<EventTrigger>();
            }
            evt.triggers.Clear();

            // The clamps keep EndX ≥ StartX and StartY ≤ EndY. Example: with StartX 2 and EndY 3,
            // a pointer over cell (1,4) clamps to (2,3).
            Action<Vector2> dragAction = (pos) =>
            {
                int endx, endy;
                if (GridPanel.GetGridIdx(pos, out endx, out endy))
                {
                    if (endx <= camera.StartX)
                    {
                        endx = camera.StartX;
                    }
                    if (endy >= camera.EndY)
                    {
                        endy = camera.EndY;
                    }
                    camera.UpdateRect(
                        camera.StartX,
                        endy,
                        endx,
                        camera.EndY
                    );
                }
            };

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                SelectCameraView(cv);
            });
            evt.triggers.Add(entry);
            // 拖拽开始
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.BeginDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
            });
            evt.triggers.Add(entry);
            // 拖拽
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Drag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.EndDrag;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                var e = eventData as PointerEventData;
                dragAction(e.position);
            });
            evt.triggers.Add(entry);
            evt.enabled = true;

            return cornerGO;
        }

        /// <summary>
        /// Does nothing if cv is already selected. Otherwise it recolors the old handles as
        /// unselected, recolors the new ones as selected, and writes the camera to the manager's
        /// CurrentCamera. Passing null deselects and writes null.
        /// </summary>
        private void SelectCameraView(CameraView cv)
        {
            if (_currentCameraView == cv)
            {
                return;
            }

            if (_currentCameraView != null)
            {
                _currentCameraView.ImageCenter.color = UNSELECT_COLOR;
                _currentCameraView.ImageCorner0.color = UNSELECT_COLOR;
                _currentCameraView.ImageCorner1.color = UNSELECT_COLOR;
                _currentCameraView.TextCenter.color = UNSELECT_COLOR;
            }

            _currentCameraView = cv;

            if (_currentCameraView != null)
            {
                SingletonBase<EditorCameraManager>.GetInstance().CurrentCamera = _currentCameraView.Camera;

                _currentCameraView.ImageCenter.color = SELECT_COLOR;
                _currentCameraView.ImageCorner0.color = SELECT_COLOR;
                _currentCameraView.ImageCorner1.color = SELECT_COLOR;
                _currentCameraView.TextCenter.color = SELECT_COLOR;
            }
            else
            {
                SingletonBase<EditorCameraManager>.GetInstance().CurrentCamera = null;
            }
        }

        /// <summary>
        /// Draws only on Repaint, because OnGUI is called for several event types per frame.
        /// </summary>
        private void OnGUI()
        {
            if (Event.current.type == EventType.Repaint)
            {
                if (this._cameras != null && this._cameras.Length > 0)
                {
                    for (var i = 0; i < this._cameras.Length; ++i)
                    {
                        var camera = this._cameras[i];
                        var selected = this._currentCameraView != null && this._currentCameraView.Camera == camera;
                        var rect1 = GridPanel.GetGridRect(camera.StartX, camera.StartY);
                        // The quad runs from the start cell's origin to the far edge of the end
                        // cell, so both end cells are included. Example: 32-wide cells at x 0 and
                        // 96 give a width of 96 + 32 − 0 = 128, which is four cells.
                        var rect2 = GridPanel.GetGridRect(camera.EndX, camera.EndY);
                        var rect = rect1;
                        rect.width = (rect2.x + rect2.width) - rect1.x;
                        rect.height = (rect2.y + rect2.height) - rect1.y;
                        EditorDrawUtils.DrawQuadInView(GridPanel.ViewRect, rect, selected ? SELECT_COLOR : UNSELECT_COLOR);
                    }
                }
            }
        }
    }
}
