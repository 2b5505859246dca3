/*
 * Editor brush for per-cell gravity. It shows the gravity overlay when chosen, writes gravity
 * through SetGravity on click and drag, and draws a white quad over the hovered cell.
 */
using UnityEngine;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class Editor_BrusGravity : EditorBrush
    {
        public Editor_BrusGravity()
        {

        }
        public override void OnSelected()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(true);
        }

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // A left press passes false with Side_None, while a right press and a right drag
                // both pass false with Side_Bottom.
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, false, ESide.Side_None);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, false, ESide.Side_Bottom);
            }
        }
        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // Only the left drag passes true, so a left press and a left drag over the same
                // cell call SetGravity differently.
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, true, ESide.Side_None);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravity(x, y, false, ESide.Side_Bottom);
            }
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            Vector2 mousePos = Input.mousePosition;
            int xIdx, yIdx;
            if (gridDrawer.GetGridIdx(mousePos, out xIdx, out yIdx))
            {
                // Both the index conversion and IsIndexValid must pass before the hover quad is
                // drawn.
                if (gridDrawer.IsIndexValid(xIdx, yIdx))
                {
                    Rect rect = gridDrawer.GetGridRect(xIdx, yIdx);
                    EditorDrawUtils.DrawQuadInView(gridDrawer.ViewRect, rect, Color.white);
                }
            }
        }

        /// <summary>
        /// Does nothing, so the gravity overlay stays as it is when this brush is left.
        /// </summary>
        public override void OnUnSelected()
        {
        }
        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {

        }
    }
}
