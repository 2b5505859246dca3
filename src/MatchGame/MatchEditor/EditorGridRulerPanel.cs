/*
 * Shows a strip of cell-index labels along one edge of an EditorGridPanel. Initialize, called by
 * the grid from SetGrid, sizes the mask and the strip from the grid panel's rect and creates the
 * label Texts from a Resources prefab. UpdateRuler, called by the grid after pans, zooms and
 * recentering, shifts the strip by the grid-line phase, spreads the labels over the visible cells
 * through the GridLayoutGroup and writes their indices. Top and Down rulers label columns; Left
 * and Right rulers label rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorGridRulerPanel : MonoBehaviour
    {
        public RectTransform MaskRectTransform;
        public RectTransform RulerRectTransform;
        public GridLayoutGroup Layout;
        public eRulerDirection Direction;

        public EditorGridPanel Grid;

        RectTransform _gridRectTransform;
        Text[] _texts;
        /// <summary>
        /// Strip position right after Initialize resets it to zero; UpdateRuler offsets from this
        /// base.
        /// </summary>
        Vector2 _originAnchorPosition;
        /// <summary>
        /// Cell size at zoom 1, used only to size the strip and the labels in Initialize.
        /// </summary>
        float _gridSize;

        public enum eRulerDirection
        {
            Top,
            Down,
            Left,
            Right,
        }

        public void Initialize()
        {
            _gridSize = EditorUIConfig.Inst.GridSize;
            _gridRectTransform = Grid.GetComponent<RectTransform>();
            MaskRectTransform.anchoredPosition = Vector2.zero;
            RulerRectTransform.anchoredPosition = Vector2.zero;
            var count = 0;
            var gridPanelRect = _gridRectTransform.rect;
            switch(Direction)
            {
            case eRulerDirection.Top:
            case eRulerDirection.Down:
                {
                        MaskRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridPanelRect.width);
                        // The strip is one cell longer than the mask, so shifting it back by up to
                        // one cell still covers the mask.
                        RulerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridPanelRect.width + _gridSize);
                        MaskRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, EditorUIConfig.Inst.UpperRulerHeight);
                        RulerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, EditorUIConfig.Inst.UpperRulerHeight);
                        // One label per cell across twice the panel length, plus one. For example,
                        // an 800-wide panel with 80-unit cells gets 10 * 2 + 1 = 21 labels.
                        count = Mathf.CeilToInt(gridPanelRect.width / _gridSize) * 2 + 1;
                }
                break;
            case eRulerDirection.Left:
            case eRulerDirection.Right:
                {
                    MaskRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, EditorUIConfig.Inst.LeftRulerWidth);
                    RulerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, EditorUIConfig.Inst.LeftRulerWidth);
                    MaskRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridPanelRect.height);
                    RulerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridPanelRect.height + _gridSize);
                    count = Mathf.CeilToInt(gridPanelRect.height / _gridSize) * 2 + 1;
                }
                break;
            }
            _originAnchorPosition = RulerRectTransform.anchoredPosition;
            var prefab = Resources.Load("Extension/GridRulerText") as GameObject;
            System.Collections.Generic.List<Text> list = new System.Collections.Generic.List<Text>();
            for (int i = 0; i < count; i++)
            {
                var textGo = Instantiate(prefab);
                // Each label becomes a child of the strip, and its scale is reset to one after
                // reparenting.
                textGo.transform.SetParent(RulerRectTransform);
                var textTransform = textGo.GetComponent<RectTransform>();
                textTransform.localScale = Vector3.one;
                var text = textGo.GetComponent<Text>();
                list.Add(text);
                switch(Direction)
                {
                case eRulerDirection.Top:
                case eRulerDirection.Down:
                    textTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,_gridSize);
                    textTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, EditorUIConfig.Inst.UpperRulerHeight);
                    text.alignment = TextAnchor.MiddleLeft;
                    break;
                case eRulerDirection.Left:
                case eRulerDirection.Right:
                    textTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, EditorUIConfig.Inst.LeftRulerWidth);
                    textTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _gridSize);
                    text.alignment = TextAnchor.LowerCenter;
                    break;
                }                
            }
            _texts = list.ToArray();
        }

        public void UpdateRuler(Vector2 startOffset, int startGridX, int startGridY)
        {
            var runtimeGridSize = Grid.RuntimeGridSize;
            var screenSize = Grid.ScreenSize;
            switch(Direction)
            {
            case eRulerDirection.Top:
            case eRulerDirection.Down:
                {
                    // Moves the strip by the phase minus one cell, so the first label sits over
                    // the cell that is partly cut off at the view's edge.
                    RulerRectTransform.anchoredPosition = _originAnchorPosition + new Vector2(startOffset.x - runtimeGridSize.x, 0);
                    // The visible cells plus one are shared among the labels, each covering the
                    // cell count divided by the label count, rounded up. Example: an 800 px view
                    // with 16 px cells has 51 cells; with 21 labels that is 2 remainder 9, so 3
                    // cells per label, 48 px apart, reading startGridX, +3, +6 and so on. At zoom
                    // 1 with 80 px cells, 11 cells give one cell per label.
                    int maxGridCount = (int)(screenSize.x / runtimeGridSize.x) + 1;
                    int gridCount = maxGridCount / _texts.Length;
                    if (maxGridCount % _texts.Length > 0)
                    {
                        gridCount += 1;                        
                    }
                    var cellSizeX = gridCount * runtimeGridSize.x;
                    Layout.cellSize = new Vector2(cellSizeX, EditorUIConfig.Inst.UpperRulerHeight);
                    for (int i = 0; i < _texts.Length; i++)
                    {
                        _texts[i].text = (startGridX + i * gridCount).ToString();
                    }
                    break;
                }

            case eRulerDirection.Left:
            case eRulerDirection.Right:
                {
                    // Rows use the same spacing rule, but the label indices count down from
                    // startGridY.
                    RulerRectTransform.anchoredPosition = _originAnchorPosition + new Vector2(0, startOffset.y - runtimeGridSize.y);
                    int maxGridCount2 = (int)(screenSize.y / runtimeGridSize.y) + 1;
                    int gridCount2 = maxGridCount2 / _texts.Length;
                    if (maxGridCount2 % _texts.Length > 0)
                    {
                        gridCount2 += 1;
                    }
                    var cellSizeY = gridCount2 * runtimeGridSize.y;
                    Layout.cellSize = new Vector2(EditorUIConfig.Inst.LeftRulerWidth, cellSizeY);
                    for (int i = 0; i < _texts.Length; i++)
                    {
                        _texts[i].text = (startGridY - i * gridCount2).ToString();
                    }
                    break;
                }
            }
        }

    }
}
