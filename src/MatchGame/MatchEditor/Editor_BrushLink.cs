/*
 * Editor brush that links two cells by dragging. A left press records the start cell and begins
 * drawing a red line from the press point to the cursor. A left release places a link between the
 * start and release cells, and a right press removes the link at that cell.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class Editor_BrushLink : EditorBrush
    {
        Vector2 _startPos;
        Vector2 _endPos;
        int _startX;
        int _startY;
        PBChip _chip;

        public Editor_BrushLink()
        {

        }
        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                _startPos = mousePosition;
                _endPos = _startPos;
                _startX = x;
                _startY = y;
                // DrawLine is registered here and must be unregistered on left release or Cancel,
                // or the line keeps drawing.
                EditorGLDrawer.Inst.Add(DrawLine);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                PBCellPos pos = new PBCellPos();
                pos.x = x;
                pos.y = y;
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveLink(x, y, _chip);
            }
        }
        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // The line is removed before the same-cell check, so a click without movement
                // still clears it.
                EditorGLDrawer.Inst.Remove(DrawLine);
                PBCellPos startPos = new PBCellPos();
                PBCellPos endPos = new PBCellPos();
                startPos.x = _startX;
                startPos.y = _startY;
                endPos.x = x;
                endPos.y = y;
                // Releasing on the press cell places nothing, for example when press and release
                // are both at (2,3).
                if (startPos.x == endPos.x && startPos.y == endPos.y)
                {
                    return;
                }
     
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceLink(startPos, endPos, _chip);
            }

        }
        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // Only the screen end point moves during a drag; the target cell comes from the
                // release position.
                _endPos = mousePosition;
            }
        }

        public override void Cancel()
        {
            EditorGLDrawer.Inst.Remove(DrawLine);
        }

        private void DrawLine()
        {
            EditorDrawUtils.DrawLine(_startPos, _endPos, Color.red);
        }
    }
}
