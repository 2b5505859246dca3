/*
 * Jelly brush that reuses the inherited block brush behaviour and calls UtilLayer.SetJellySet
 * after each press, each release and each drag step that reaches the base class.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrushJelly : EditorBrusBlock
    {
        public EditorBrushJelly()
        {
        }


        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            base.MouseDown(gridDrawer, evt, x, y, mousePosition);
            UtilLayer.SetJellySet();

        }


        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            base.MouseUp(gridDrawer, evt, x, y, mousePosition);
            UtilLayer.SetJellySet();
        }



        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            Pos currentMousePos = new Pos(x, y);
            // A drag update over the cell held in the inherited currentmousePos is skipped, so
            // neither the base update nor SetJellySet runs for it.
            if (currentmousePos.Equal(currentMousePos))
            {
                return;
            }
            else
            {
                base.MouseUpdate(gridDrawer, evt, x, y, mousePosition);
                UtilLayer.SetJellySet();
            }
        }
    }
}
