/*
 * Editor brush that builds a portal by dragging. A left press starts a red guide line, and a left
 * release places an entrance chip on the start cell and an exit chip on the release cell, then
 * pairs them with SetPortal. A right press removes the portal at that cell. Either both chips are
 * placed and paired, or the entrance is taken back out.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class Editor_BrushPortal : EditorBrush
    {
        Vector2 _startPos;
        Vector2 _endPos;
        int _startX;
        int _startY;

        public Editor_BrushPortal()
        {

        }
        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                _startPos = mousePosition;
                _endPos = _startPos;
                _startX = x;
                _startY = y;
                // The guide line is registered here and removed on left release or Cancel; nothing
                // else stops it.
                EditorGLDrawer.Inst.Add(DrawLine);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                PBCellPos pos = new PBCellPos();
                pos.x = x;
                pos.y = y;
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemovePortal(pos);
            }
        }
        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                EditorGLDrawer.Inst.Remove(DrawLine);
                PBCellPos startPos = new PBCellPos();
                PBCellPos endPos = new PBCellPos();
                startPos.x = _startX;
                startPos.y = _startY;
                endPos.x = x;
                endPos.y = y;
                // Releasing on the start cell creates no portal.
                if (startPos.x == endPos.x && startPos.y == endPos.y)
                {
                    return;
                }

                // Builds a fresh tool chip whose group_index comes from the resource manager's
                // entry for the entrance type; the same object is retyped for the exit.
                PBChip ch = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                PBChip tool_ch = new PBChip();
                tool_ch.chip_type = EChipType.CT_PortalIn;
                tool_ch.group_index = ch.group_index;
                // When Place reports that the entrance cannot go on the start cell, nothing else
                // happens.
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(startPos.x, startPos.y, tool_ch, true))
                {
                    ch = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                    tool_ch.chip_type = EChipType.CT_PortalOut;
                    tool_ch.group_index = ch.group_index;
                    // If the exit cannot be placed, the else branch removes the entrance just
                    // placed, so no unpaired entrance remains.
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(endPos.x, endPos.y, tool_ch, true))
                    {
                        // SetPortal runs only when both placements succeed.
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetPortal(startPos, endPos);
                    }
                    else
                    {
                        // Restores the entrance type and group on tool_ch, so Remove gets entrance
                        // values rather than the exit values left there.
                        ch = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                        tool_ch.chip_type = EChipType.CT_PortalIn;
                        tool_ch.group_index = ch.group_index;
                        SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(startPos.x, startPos.y, tool_ch);
                    }
                }
            }
        }
        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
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
