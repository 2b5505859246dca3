/*
 * Shows a pannable, zoomable level-editing grid inside a UI panel and turns pointer input into
 * grid cell indices for the current EditorBrush. Start sizes the panel from EditorUIConfig and
 * schedules SetGrid. SetGrid records the panel's screen-space rectangle, places ContentRTF at its
 * starting offset and initializes the rulers. On each GUI event, OnGUI zooms ContentRTF around the
 * cursor and recomputes the runtime cell size, the grid-line phase, the first visible cell indices
 * and the drawable rectangle. It then draws the grid and the brush overlay, and pushes new values
 * to the rulers whenever _needUpdateRuler is set. The pointer handlers share _brushing and
 * _drgging, so a press on a valid cell starts a brush stroke while any other drag pans ContentRTF.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using UnityEngine.EventSystems;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorGridPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Cells per axis of the editable area; IsIndexValid accepts x from 0 to 999 and y from
        /// -1000 to -1.
        /// </summary>
        const int MAX_GRID_INDEX_COUNT = 1000;
        /// <summary>
        /// Half of MAX_GRID_INDEX_COUNT. It shifts ContentRTF 500 cells left and up at start and on
        /// recenter, and it is the base of the origin view start indices.
        /// </summary>
        const int HALF_MAX_GRID_INDEX_COUNT = 500;

        public EditorGridRulerPanel[] Rulers;

        public RectTransform GridChipPanelRTF;

        public RectTransform ContentRTF;

        RectTransform _rectTransform;
        /// <summary>
        /// Column index at the left edge while the content is unscrolled; OnGUI subtracts the whole
        /// cells scrolled from it.
        /// </summary>
        int _originViewStartGridX;
        int _originViewStartGridY;
        /// <summary>
        /// Screen-space rectangle passed to DrawGrid; OnGUI sets it equal to the view rectangle.
        /// </summary>
        Rect _gridRect = new Rect();
        /// <summary>
        /// Screen-space part of the view that overlaps the editable area, recomputed in OnGUI.
        /// IsIndexValid rejects any cell whose rectangle does not reach it.
        /// </summary>
        Rect _drawValidRect = new Rect();
        /// <summary>
        /// Cell size from config at zoom 1; _runtimeGridSize is this times ContentRTF's scale.
        /// </summary>
        Vector2 _originGridSize;
        Vector2 _runtimeGridSize;

        /// <summary>
        /// Zoom level driven by the scroll wheel, kept between 0.2 and 1.
        /// </summary>
        float _zoomFactor;
        /// <summary>
        /// Screen position of the panel's lower-left corner, set by SetGrid; together with
        /// _screenSize it bounds every screen-space test.
        /// </summary>
        Vector2 _originPosition;
        Vector2 _screenSize;
        /// <summary>
        /// Pixel phase of the grid lines, that is the distance from the view edge to the first
        /// line, kept in [0, cell size) by OnGUI.
        /// </summary>
        Vector2 _startOffset;
        int _viewStartGridX;
        int _viewStartGridY;
        float m_width;
        float m_height;
        /// <summary>
        /// Set by MakeViewCenter and consumed by the recentering step in OnGUI.
        /// </summary>
        bool _needCenterView;
        /// <summary>
        /// Requests a ruler refresh at the end of the next OnGUI pass; set on pan, zoom, recenter
        /// and in SetGrid.
        /// </summary>
        bool _needUpdateRuler;
        /// <summary>
        /// Pointer position and ContentRTF.anchoredPosition at drag start. Each drag event adds the
        /// total pointer delta to this fixed base, so the content is placed absolutely instead of
        /// accumulating small steps.
        /// </summary>
        Vector2 _beginDragPos;
        Vector2 _originAnchorPos;
        bool _drgging;
        /// <summary>
        /// Set when a pointer press starts a brush stroke on a valid cell; while it is set,
        /// OnBeginDrag does not start a pan.
        /// </summary>
        bool _brushing;

        Color _drawValidColor = Color.red;

        Color _drawGuideColor = Color.green;



        /// <summary>
        /// The panel's area in screen coordinates; meaningful only after SetGrid has run.
        /// </summary>
        public Rect ViewRect
        {
            get
            {
                return new Rect
                {
                    position = _originPosition,
                    size = _screenSize
                };
            }
        }

        public Rect Rect
        {
            get
            {
                return _rectTransform.rect;
            }
        }

        public Vector2 ScreenSize
        {
            get
            {
                return _screenSize;
            }
        }

        public Vector2 StartOffset
        {
            get
            {
                return _startOffset;
            }
        }

        /// <summary>
        /// First column index whose cell is at least partly visible at the view's left edge, as
        /// computed in OnGUI.
        /// </summary>
        public int StartGridX
        {
            get
            {
                return _viewStartGridX;
            }
        }

        public int StartGridY
        {
            get
            {
                return _viewStartGridY;
            }
        }

        public Vector2 RuntimeGridSize
        {
            get
            {
                return _runtimeGridSize;
            }
        }

        public int OriginViewStartGridX
        {
            get
            {
                return _originViewStartGridX;
            }
        }

        public int OriginViewStartGridY
        {
            get
            {
                return _originViewStartGridY;
            }
        }

        public Vector2 OriginPosition
        {
            get
            {
                return _originPosition;
            }
        }

        // Use this for initialization
        void Start()
        {
            var gridChipRTF = GridChipPanelRTF.GetComponent<EditorGridChipPanel>();
            _rectTransform = GetComponent<RectTransform>();
            // Column -500 sits at the left edge at first, matching the 500-cell left shift of
            // ContentRTF in SetGrid. The row start likewise subtracts 500, counted from the last
            // row index RowCount - 1.
            _originViewStartGridX = (-1) * HALF_MAX_GRID_INDEX_COUNT;
            _originViewStartGridY = EditorUIConfig.Inst.RowCount - 1 - HALF_MAX_GRID_INDEX_COUNT;
            _zoomFactor = 1f;
            _originGridSize = new Vector2(EditorUIConfig.Inst.GridSize, EditorUIConfig.Inst.GridSize);
            _runtimeGridSize = _originGridSize;

            // The panel covers ColumnCount by RowCount cells at zoom 1; for example, 10 columns of
            // 80 units give a width of 800.
            m_width = EditorUIConfig.Inst.ColumnCount * _originGridSize.x;
            m_height = EditorUIConfig.Inst.RowCount * _originGridSize.y;
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_width);
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_height);


            // SetGrid runs 0.3 seconds later and Invoke finds it by name, so renaming the method
            // breaks the call without a compile error. Until then _screenSize and _originPosition
            // are zero, so IsPositionValid accepts only the screen point (0, 0).
            Invoke("SetGrid", 0.3f);
        }

        /// <summary>
        /// Captures the panel's screen rectangle once; nothing else writes _originPosition or
        /// _screenSize, so later moves or resizes of the panel are not picked up.
        /// </summary>
        void SetGrid()
        {
            var editorUIConfig = EditorUIConfig.Inst;
            Rect rect = _rectTransform.rect;
            _screenSize = rect.size;
            // rect.position is the lower-left corner in the panel's local space. It is converted
            // to world space, then to screen space through the editor camera.
            _originPosition = rect.position;
            _originPosition = _rectTransform.TransformPoint(_originPosition);
            _originPosition = RectTransformUtility.WorldToScreenPoint(editorUIConfig.Camera, _originPosition);
            _startOffset = Vector2.zero;
            // Provisional start indices one cell outside the origin; OnGUI overwrites them on its
            // next ruler update.
            _viewStartGridX = _originViewStartGridX - 1;
            _viewStartGridY = _originViewStartGridY + 1;

            // Shifts the content 500 cells left and 500 cells up, using the unzoomed cell size
            // because the zoom is still 1 here.
            ContentRTF.anchoredPosition = new Vector2(-HALF_MAX_GRID_INDEX_COUNT * _originGridSize.x, HALF_MAX_GRID_INDEX_COUNT * _originGridSize.y);
            for (int i = 0; i < Rulers.Length; i++)
            {
                
                // Rulers size and create their labels from the panel rect set in Start, so this
                // must run before any UpdateRuler call.
                Rulers[i].Initialize();
            }
            _needUpdateRuler = true;
           
        }

        /// <summary>
        /// Centre of cell (x, y) in ContentRTF's unscaled local units, with no zoom applied; for
        /// example, x = 2 with 80-unit cells gives 200.
        /// </summary>
        public Vector3 ChipPosition(int x, int y)
        {            
            Vector3 pos = Vector3.zero;
            pos.x = (x + 0.5f) * _originGridSize.x;
            pos.y = (y + 0.5f) * _originGridSize.y;
            return pos;        
        }

        /// <summary>
        /// Screen rectangle of cell (x, y). Its lower-left corner is x and y times the runtime cell
        /// size, shifted by ContentRTF.anchoredPosition into the panel's local space, then
        /// converted to world and screen points.
        /// </summary>
        public Rect GetGridRect(int x, int y)
        {
            Rect rect = new Rect();
            float x2f = x;
            rect.x = x2f * _runtimeGridSize.x;
            float y2f = y;
            rect.y = y2f * _runtimeGridSize.y;
            rect.position += ContentRTF.anchoredPosition;
            rect.position = _rectTransform.TransformPoint(rect.position);
            rect.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, rect.position);
            rect.size = _runtimeGridSize;
            return rect;
        }

        /// <summary>
        /// Maps a screen point to the cell that contains it: the point is moved into panel-local
        /// space, the content offset is removed, and the result is divided by the runtime cell size
        /// and floored. Flooring keeps negative coordinates correct: -10 with 80-unit cells gives
        /// -0.125, so index -1 rather than 0. The method returns true whenever the point projects
        /// onto the panel's plane, even outside the panel, so callers also check IsPositionValid
        /// and IsIndexValid.
        /// </summary>
        public bool GetGridIdx(Vector2 screenPoint, out int x, out int y)
        {
            x = 0;
            y = 0;
            Vector2 localPoint;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, screenPoint, EditorUIConfig.Inst.Camera, out localPoint))
            {
                var anchoredPosition = ContentRTF.anchoredPosition;
                float fx = localPoint.x - anchoredPosition.x;
                float fy = localPoint.y - anchoredPosition.y;
                fx /= _runtimeGridSize.x;
                fy /= _runtimeGridSize.y;
	            x = Mathf.FloorToInt(fx);
	            y = Mathf.FloorToInt(fy);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same mapping as GetGridIdx, but in hundredths of a cell: 1.234 cells becomes 123.
        /// </summary>
        public bool GetGridPos(Vector2 screenPoint, out int x, out int y)
        {
            x = 0;
            y = 0;
            Vector2 localPoint;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, screenPoint, EditorUIConfig.Inst.Camera, out localPoint))
            {
                var anchoredPosition = ContentRTF.anchoredPosition;
                float fx = localPoint.x - anchoredPosition.x;
                float fy = localPoint.y - anchoredPosition.y;
                fx /= _runtimeGridSize.x;
                fy /= _runtimeGridSize.y;
                fx *= 100f;
                fy *= 100f;
                x = Mathf.FloorToInt(fx);
                y = Mathf.FloorToInt(fy);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the screen point lies inside the view rectangle, edges included.
        /// </summary>
        public bool IsPositionValid(Vector2 pos)
        {
            if (pos.x < _originPosition.x || pos.x > _originPosition.x + _screenSize.x
                || pos.y < _originPosition.y || pos.y > _originPosition.y + _screenSize.y)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a cell only if x is in 0..999, y is in -1000..-1, and its screen rectangle
        /// overlaps or touches _drawValidRect. So a cell is valid only while part of it is visible
        /// inside the editable area.
        /// </summary>
        public bool IsIndexValid(int x, int y)
        {
            var rect = GetGridRect(x, y);
            // x和y在有效范围内
            if (x >= 0 && rect.x <= _drawValidRect.x + _drawValidRect.width && rect.x + rect.width >= _drawValidRect.x
                && x < MAX_GRID_INDEX_COUNT && y < 0 && rect.y <= _drawValidRect.y + _drawValidRect.height && rect.y + rect.height >= _drawValidRect.y && y >= -1000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The recentering happens in the next OnGUI pass, and only while the grid is shown.
        /// </summary>
        public void MakeViewCenter()
        {
            _needCenterView = true;
        }

        /// <summary>
        /// Runs once per GUI event, so the steps below run on layout, input and repaint events
        /// alike. The ruler block runs only when flagged or on repaint.
        /// </summary>
        void OnGUI()
        {
            {
                //鼠标悬浮坐标点信息
                Vector2 mousePosition = Input.mousePosition;
                int row, coloum;
                if (GetGridIdx(mousePosition, out row, out coloum))
                {
                    // Debug readout of the hovered cell at a fixed spot. The label font size is
                    // restored afterwards because the skin is shared by every GUI.Label.
                    GUILayout.Space(100);
                    var oldFontSize = GUI.skin.label.fontSize;

                    GUI.skin.label.fontSize = 36;
                    GUI.Label(new Rect(200, 100, 300, 100), row + " " + coloum);
                    GUI.skin.label.fontSize = oldFontSize;
                }
            }

            // While the grid is hidden, recentering, zoom, drawing and ruler updates all stop, and
            // pending flags stay set until it is shown again.
            if (!SingletonBase<EditorUIMgr>.GetInstance()._showGrid)
            {
                return;
            }
            // Space or MakeViewCenter puts the content back at its start offset. The offset is
            // scaled by the current cell size, so the same cells line up at the current zoom.
            if (Input.GetKeyDown(KeyCode.Space) || _needCenterView)
            {
                _needCenterView = false;
                ContentRTF.anchoredPosition = new Vector2(-HALF_MAX_GRID_INDEX_COUNT * _runtimeGridSize.x, HALF_MAX_GRID_INDEX_COUNT * _runtimeGridSize.y);
                _needUpdateRuler = true;
            }

            Vector3 screenPointToWorldPos;
            if (UnityEngine.Event.current.isScrollWheel && RectTransformUtility.ScreenPointToWorldPointInRectangle(_rectTransform, Input.mousePosition, EditorUIConfig.Inst.Camera, out screenPointToWorldPos))
            {
                float prevFactor = ContentRTF.localScale.x;
                Vector3 offset = ContentRTF.position - screenPointToWorldPos;
                Vector2 delta = UnityEngine.Event.current.delta;
                Vector3 newScale = Vector3.one;
                // A negative delta.y multiplies the zoom by GridZoomSpeed and a positive one
                // divides it; the result is clamped to 0.2..1.
                if (delta.y < 0)
                {
                    _zoomFactor *= EditorUIConfig.Inst.GridZoomSpeed;
                    if (_zoomFactor > 1f)
                    {
                        _zoomFactor = 1f;
                    }
                }
                else
                {
                    _zoomFactor /= EditorUIConfig.Inst.GridZoomSpeed;
                    if (_zoomFactor < 0.2f)
                    {
                        _zoomFactor = 0.2f;
                    }
                }
                newScale *= _zoomFactor;
                ContentRTF.localScale = newScale;
                // Zooms around the cursor. The vector from the cursor to the content's position is
                // scaled by the new-to-old factor ratio, so the point under the cursor stays in
                // place; going from factor 1 to 0.8, an offset of 100 becomes 80.
                var newPosition = screenPointToWorldPos + offset * (_zoomFactor / prevFactor);
                ContentRTF.position = newPosition;
                _needUpdateRuler = true;
            }

            if (_needUpdateRuler || Event.current.type == EventType.Repaint)
            {
                float factorX = ContentRTF.localScale.x;
                float factorY = ContentRTF.localScale.y;
                _runtimeGridSize.x = _originGridSize.x * factorX;
                _runtimeGridSize.y = _originGridSize.y * factorY;
                _gridRect.position = _originPosition;
                _gridRect.size = _screenSize;
                // Screen position of the content's local origin; its distance from the view's
                // lower-left corner is the scroll amount.
                Vector2 offset = ContentRTF.TransformPoint(Vector2.zero);
                offset = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, offset);
                _startOffset = offset - _originPosition;
                _startOffset.x /= _runtimeGridSize.x;
                // Splits the scroll, measured in cells, into a whole part and a fraction. Example
                // with 80-unit cells: -40030 px gives -500.375, a whole part of -500 and a
                // fraction of -0.375. Because the fraction is negative, the start column is -500 -
                // (-500) = 0, and the fraction wraps to 0.625, a phase of 50 px.
                int startOffsetIntPart = (int)_startOffset.x;
                _startOffset.x = _startOffset.x - startOffsetIntPart;
                if (_startOffset.x >= 0)
                {
                    _viewStartGridX = _originViewStartGridX - startOffsetIntPart - 1;
                }
                else
                {
                    _viewStartGridX = _originViewStartGridX - startOffsetIntPart;
                }
                // Negative fractions wrap into [0, 1), so the phase passed to DrawGrid and the
                // rulers is never negative.
                if (_startOffset.x < 0)
                {
                    _startOffset.x = 1 + _startOffset.x;
                }
                _startOffset.x *= _runtimeGridSize.x;

                // Rows are split the same way, but the index grows with the scroll. A fraction of
                // 0.25 after 500 whole cells gives start row _originViewStartGridY + 501 and, with
                // 80-unit cells, a 20 px phase.
                _startOffset.y /= _runtimeGridSize.y;
                startOffsetIntPart = (int)_startOffset.y;
                _startOffset.y = _startOffset.y - startOffsetIntPart;
                if (_startOffset.y >= 0)
                {
                    _viewStartGridY = _originViewStartGridY + startOffsetIntPart + 1;
                }
                else
                {
                    _viewStartGridY = _originViewStartGridY + startOffsetIntPart;
                }
                if (_startOffset.y < 0)
                {
                    _startOffset.y = 1 + _startOffset.y;
                }
                _startOffset.y *= _runtimeGridSize.y;
                // The editable area extends MAX_GRID_INDEX_COUNT cells below and to the right of
                // the content origin. _drawValidRect is that area clamped so its corner stays
                // inside the view.
                float bottom = offset.y;
                float lowerLimit = bottom - MAX_GRID_INDEX_COUNT * _runtimeGridSize.y;
                float left = offset.x;
                float right = offset.x + MAX_GRID_INDEX_COUNT * _runtimeGridSize.y;
                _drawValidRect.x = Mathf.Min(_originPosition.x + _screenSize.x, Mathf.Max(left, _originPosition.x));
                _drawValidRect.y = Mathf.Min(_originPosition.y + _screenSize.y, Mathf.Max(lowerLimit, _originPosition.y));
                _drawValidRect.width = Mathf.Min(_originPosition.x + _screenSize.x, right) - _drawValidRect.x;
                _drawValidRect.height = Mathf.Min(_originPosition.y + _screenSize.y, bottom) - _drawValidRect.y;
            }

            if (Event.current.type == EventType.Repaint)
            {
                // Draws the grid lines, then the outline of _drawValidRect in red.
                EditorDrawUtils.DrawGrid(_gridRect, EditorUIConfig.Inst.LineColor, _startOffset, _runtimeGridSize.x, _runtimeGridSize.y, _originGridSize.x, _originGridSize.y);
                EditorDrawUtils.DrawQuad(_drawValidRect, _drawValidColor, false);

                // Two green vertical guides at x positions from GameViewUtils, scaled by the zoom
                // factor.
                EditorDrawUtils.DrawLine(new Vector2(DisplayResolution.GameViewUtils.GetLeftPoint() * _zoomFactor, EditorUIConfig.Inst.GridSize*2 + 10), new Vector2(DisplayResolution.GameViewUtils.GetLeftPoint() * _zoomFactor, _drawValidRect.height + EditorUIConfig.Inst.GridSize * 2 + 10), _drawGuideColor);
                EditorDrawUtils.DrawLine(new Vector2(DisplayResolution.GameViewUtils.GetRightEndPoint() * _zoomFactor, EditorUIConfig.Inst.GridSize * 2 + 10), new Vector2(DisplayResolution.GameViewUtils.GetRightEndPoint() * _zoomFactor, _drawValidRect.height + EditorUIConfig.Inst.GridSize * 2 + 10), _drawGuideColor);

                // The brush overlay is drawn last, on top of the grid.
                if (EditorBrush.Current != null)
                {
                    EditorBrush.Current.OnGUI(this);
                }
            }
            // Rulers update only after this pass has refreshed _startOffset and the start indices.
            if (_needUpdateRuler)
            {
                UpdateRuler();
                _needUpdateRuler = false;
            }
        }

        /// <summary>
        /// OnPointerDown runs before OnBeginDrag, so _brushing is already decided here; a drag that
        /// begins during a brush stroke does not pan.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_brushing)
            {
                return;
            }
            _beginDragPos = eventData.position;
            _originAnchorPos = ContentRTF.anchoredPosition;
            _drgging = true;
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (_drgging)
            {
                _needUpdateRuler = true;
                var delta = eventData.position - _beginDragPos;
                ContentRTF.anchoredPosition = _originAnchorPos + delta;
            }
            else if (EditorBrush.Current != null && _brushing && IsPositionValid(eventData.position))
            {
                int gx, gy;
                GetGridIdx(eventData.position, out gx, out gy);
                if (IsIndexValid(gx, gy))
                {
                    EditorBrush.Current.MouseUpdate(this, eventData.button, gx, gy, eventData.position);
                }
            }
        }
        /// <summary>
        /// The final pan repeats the OnDrag placement with the end point.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_drgging)
            {
                _drgging = false;
                _needUpdateRuler = true;
                var delta = eventData.position - _beginDragPos;
                ContentRTF.anchoredPosition = _originAnchorPos + delta;
            }

        }

        /// <summary>
        /// Inactive rulers are skipped and keep their old labels until an update arrives while they
        /// are active.
        /// </summary>
        private void UpdateRuler()
        {
            for (int i = 0; i < Rulers.Length; i++)
            {
                if (Rulers[i].gameObject.activeSelf)
                    Rulers[i].UpdateRuler(_startOffset, _viewStartGridX, _viewStartGridY);
            }
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
        /// <summary>
        /// Each press first cancels a stroke left from the previous press, then decides again. Left
        /// Ctrl, the middle button, a point outside the view, no brush, or an invalid cell all
        /// leave _brushing false, so the following drag pans instead.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_brushing && EditorBrush.Current != null)
            {
                EditorBrush.Current.Cancel();
            }
            
            _brushing = false;
            bool mouseMiddleButton = Input.GetMouseButton(2);
            if (!Input.GetKey(KeyCode.LeftControl)
                && IsPositionValid(eventData.position)
                && !mouseMiddleButton
                && EditorBrush.Current != null)
            {
                int gx, gy;
                GetGridIdx(eventData.position, out gx, out gy);
                if (IsIndexValid(gx, gy))
                {
                    _brushing = true;
                    EditorBrush.Current.MouseDown(this, eventData.button, gx, gy, eventData.position);
                }
            }

        }

        /// <summary>
        /// A stroke gets MouseUp only when released over a valid cell. Otherwise _brushing stays
        /// set and the next press cancels the stroke.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (IsPositionValid(eventData.position) && EditorBrush.Current != null && _brushing)
            {
                int gx, gy;
                GetGridIdx(eventData.position, out gx, out gy);
                if (IsIndexValid(gx, gy))
                {
                    EditorBrush.Current.MouseUp(this, eventData.button, gx, gy, eventData.position);
                }
            }


        }

    }
}
