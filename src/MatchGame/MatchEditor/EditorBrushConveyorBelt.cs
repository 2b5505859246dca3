/*
 * Brush that lays conveyor belt cells. A left press calls PlaceConveyorBelt with true, each left
 * drag update calls it with false, a right press removes the belt at that cell, and any release
 * calls UpdateConveyorBelt. The chip is taken from Chip_Tool in OnSelected, and OnGUI outlines the
 * hovered cell when its index is valid.
 */
using UnityEngine;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
	public class EditorBrushConveyorBelt : EditorBrush
	{
		private IxneLix.Common.Config.PBChip _chip;

        public override void OnSelected()
        {
			_chip = Chip_Tool;
        }

		public override void MouseDown (EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
		{
			if (evt == eEditorSimulateMouseButton.Left)
			{

				SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceConveyorBelt(x, y, _chip, true);

			} else if (evt == eEditorSimulateMouseButton.Right)
            {

				SingletonBase<EditorLevelDataMgr>.GetInstance().RemoveConveyorBelt(x, y, _chip);

			}
		}

		/// <summary>
		/// Only the left button extends a stroke; right-button drags do nothing after the removal
		/// on press.
		/// </summary>
		public override void MouseUpdate (EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
		{
			if (evt == eEditorSimulateMouseButton.Left)
			{

				SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceConveyorBelt(x, y, _chip, false);

			}
		}

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
			// Runs for both buttons, so a right-click removal is also followed by
			// UpdateConveyorBelt.
			SingletonBase<EditorLevelDataMgr>.GetInstance().UpdateConveyorBelt(_chip);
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
			SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(x, y, gridDrawer, _chip);
		}
	}
}
