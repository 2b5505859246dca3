/*
 * Editor brush for copying one cell's contents to another. A left click with C held copies and a
 * left click with V held pastes, and each mouse release reruns UtilLayer's edge and jelly set
 * steps.
 */
using UnityEngine;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class Editor_BrushCopy : EditorBrush
    {
        PBChip _chip;

        public Editor_BrushCopy()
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
                // The two keys are tested independently, so holding both C and V copies and then
                // pastes onto the same cell.
                if (Input.GetKey(KeyCode.C))
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CopyCell(x, y);
                }

                if (Input.GetKey(KeyCode.V))
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().PasteCell(x, y);
                }
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {

            }
        }
        /// <summary>
        /// This method is empty, so dragging never copies or pastes; only the initial press does.
        /// </summary>
        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            Vector2 mousePos = Input.mousePosition;
            int xIdx, yIdx;
            if (gridDrawer.GetGridIdx(mousePos, out xIdx, out yIdx))
            {
                if (gridDrawer.IsIndexValid(xIdx, yIdx))
                    SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(xIdx, yIdx, gridDrawer, _chip);
            }
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Runs after every release of any button, whether or not anything was copied or
            // pasted.
            UtilLayer.SetEdge();
            UtilLayer.SetJellySet();
        }
    }
}
