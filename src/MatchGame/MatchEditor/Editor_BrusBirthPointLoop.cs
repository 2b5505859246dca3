/*
 * Editor brush that works like the plain birth-point brush but acts only when a birth-point group
 * is selected in EditorBrithPointMgr. The left button places the tool chip through Place with
 * false as its fourth argument, and the right button removes it, both on click and on drag.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class Editor_BrusBirthPointLoop : EditorBrush
    {
        PBChip _chip;
        PBBirthPattern _curbirthpoint;

        public Editor_BrusBirthPointLoop()
        {

        }
        /// <summary>
        /// Captures Chip_Tool when the brush becomes active.
        /// </summary>
        public override void OnSelected()
        {
            _chip = Chip_Tool;
        }

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // With no selected group, whether null or empty, clicks and drags do nothing at all,
            // not even removal.
            if (null == SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup
            || SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count < 1)
            {
                return;
            }
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }
        /// <summary>
        /// Repeats the MouseDown check and actions so that dragging paints across cells, with the
        /// same group requirement on every frame.
        /// </summary>
        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (null == SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup
            || SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count < 1)
            {
                return;
            }
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, _chip, false);
            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, _chip);
            }
        }

        /// <summary>
        /// The hover highlight is drawn whatever the group selection, so the cursor still shows a
        /// rectangle when clicks would be ignored.
        /// </summary>
        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            Vector2 mousePos = Input.mousePosition;
            int xIdx, yIdx;
            if (gridDrawer.GetGridIdx(mousePos, out xIdx, out yIdx))
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(xIdx, yIdx, gridDrawer, _chip);
            }
        }

        /// <summary>
        /// Hides the gravity overlay when another brush is chosen.
        /// </summary>
        public override void OnUnSelected()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(false);
        }
        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {

        }
    }
}
