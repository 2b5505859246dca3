/*
 * Red carpet path brush. A left press tries to start a path with PlaceRedPath(true) and keeps the
 * result in isPlaced. Left drag updates extend the path with PlaceRedPath(false) only while
 * isPlaced is true, and a left release finishes it with UpdateRedPath. A right press does nothing;
 * the path at the cell under the mouse is removed on the right release. The chip is taken from
 * Chip_Tool in OnSelected.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushRedCarpetPath : EditorBrush
    {
        private IxneLix.Common.Config.PBChip _chip;
        /// <summary>
        /// Result of the last left press; it gates drag placement and the finishing update, and
        /// neither a right click nor a release resets it.
        /// </summary>
        private bool isPlaced = false;

        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                isPlaced = SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceRedPath(x, y, _chip, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {

            }
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left && isPlaced)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceRedPath(x, y, _chip, false);
            }
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (isPlaced)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().UpdateRedPath(_chip);
                }
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                // Removal uses the cell under the mouse at release, not the cell where the right
                // button went down.
                SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveRedPath(x, y, _chip);
            }
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            Vector2 mousePosition = Input.mousePosition;
            int x;
            int y;
            if (!gridDrawer.GetGridIdx(mousePosition, out x, out y))
                return;
            if (!gridDrawer.IsIndexValid(x, y))
                return;
            // The outline is drawn only for a hovered cell whose index is valid.
            SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(x, y, gridDrawer, _chip);
        }

    }
}
