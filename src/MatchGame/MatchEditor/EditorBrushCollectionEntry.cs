/*
 * Brush that places its chip on the grid with the left button and removes it with the right, both
 * on the press and on every drag update. OnGUI outlines the hovered cell, and releasing a button
 * does nothing. MouseDown reloads the chip from Chip_Tool at each press, so a drag uses the chip
 * that was current when it began.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushCollectionEntry : EditorBrush
    {
        private IxneLix.Common.Config.PBChip _chip;

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Refreshed here as well as in OnSelected, so a change to Chip_Tool takes effect at
            // the next press.
            _chip = Chip_Tool;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            Vector2 mousePosition = Input.mousePosition;
            int x;
            int y;
            // The outline is drawn whenever GetGridIdx maps the mouse to a cell.
            if (!gridDrawer.GetGridIdx(mousePosition, out x, out y))
                return;
            SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(x, y, gridDrawer, _chip);
        }
    }
}
