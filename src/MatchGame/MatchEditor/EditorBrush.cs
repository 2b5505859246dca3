/*
 * Defines the level editor's brush tools. A static selection point swaps the active brush and
 * tells listeners about the change. Each brush subclass turns a grid press, drag and release into
 * edits on the shared editor level data manager or camera manager. `Selected` builds a new brush
 * for the chip type, fills in its chip and icon, and hands over from the old brush before raising
 * `OnBrushChange`. Callers drive `MouseDown`, then `MouseUpdate` during a drag, then `MouseUp`,
 * and may call `Cancel` to drop a pending drag.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// Raised with the brush being left and the one taking over. `oldBrush` is null when nothing
    /// was selected before, and `newBrush` is null after `ClearSelect`.
    /// </summary>
    public delegate void DelegateOnBrushChange(EditorBrush oldBrush, EditorBrush newBrush);

    /// <summary>
    /// The mouse button a brush or menu is driven with; taken straight from a pointer event's button.
    /// </summary>
    public struct eEditorSimulateMouseButton
    {
        /// <summary>
        /// Both statics are built through the implicit conversion below, so comparing against them
        /// compares the wrapped `InputButton` values.
        /// </summary>
        public static readonly eEditorSimulateMouseButton Left = PointerEventData.InputButton.Left;
        public static readonly eEditorSimulateMouseButton Right = PointerEventData.InputButton.Right;

        /// <summary>
        /// A default-constructed value holds `InputButton.Left`, which is zero, so it compares
        /// equal to `Left`.
        /// </summary>
        private PointerEventData.InputButton _button;

        public static implicit operator eEditorSimulateMouseButton(PointerEventData.InputButton button)
        {
            return new eEditorSimulateMouseButton { _button = button };
        }

        public static bool operator ==(eEditorSimulateMouseButton a, eEditorSimulateMouseButton b)
        {
            return a._button == b._button;
        }

        public static bool operator !=(eEditorSimulateMouseButton a, eEditorSimulateMouseButton b)
        {
            return a._button != b._button;
        }

        public override bool Equals(object obj)
        {
            // Uses the same field comparison as `==`, so boxed equality agrees with the operators;
            // any other boxed type gives false.
            return obj is eEditorSimulateMouseButton && this == (eEditorSimulateMouseButton)obj;
        }

        public override int GetHashCode()
        {
            // Returns the enum's integer value, so values that are equal under `Equals` share a
            // hash.
            return (int)_button;
        }
    }

    /// <summary>
    /// The tool the grid is painted with; the chip menu selects one per chip type.
    /// </summary>
    public abstract class EditorBrush
    {
        /// <summary>
        /// Null until the first `Selected` call and again after `ClearSelect`. It is assigned only
        /// after the new brush's `OnSelected` has run, so during that call it still refers to the
        /// old brush.
        /// </summary>
        public static EditorBrush Current;

        public static event DelegateOnBrushChange OnBrushChange;

        public EChipType BrushType;
        public PBChip Chip_Tool;
        public Image brush_icon;

        /// <summary>
        /// A new instance is created on every call, even when the same type is chosen again, so
        /// per-brush state such as a drag start or the last cell painted starts fresh.
        /// </summary>
        public static void Selected(EChipType type, PBChip chip, Image icon)
        {
            // `Create` runs before `BrushType`, `Chip_Tool` and `brush_icon` are assigned, so
            // brush constructors cannot rely on them.
            EditorBrush brush = Create(type);
            brush.BrushType = type;
            brush.Chip_Tool = chip;
            brush.brush_icon = icon;

            EditorBrush old = Current;
            if (old != null)
            {
                // The old brush is unselected before the new one is selected, so the two never
                // overlap in the selected state.
                old.OnUnSelected();
            }
            brush.OnSelected();
            Current = brush;
            if (OnBrushChange != null)
            {
                OnBrushChange(old, brush);
            }
        }

        /// <summary>
        /// Raises `OnBrushChange` even when nothing was selected; in that case both arguments are
        /// null.
        /// </summary>
        public static void ClearSelect()
        {
            EditorBrush old = Current;
            if (old != null)
            {
                old.OnUnSelected();
            }
            Current = null;
            if (OnBrushChange != null)
            {
                OnBrushChange(old, null);
            }
        }

        /// <summary>
        /// Color and Bonus share one brush, and the three case sizes share `EditorBrushCase`, which
        /// reads `BrushType` to get its size. Any type not listed falls back to the one-cell
        /// `EditorBrusBlock`.
        /// </summary>
        static EditorBrush Create(EChipType type)
        {
            switch (type)
            {
                case EChipType.CT_Color:
                case EChipType.CT_Bonus:
                    return new EditorBrushColor();
                case EChipType.CT_Jelly:
                    return new EditorBrushJelly();
                case EChipType.CT_CollectionEntry:
                    return new EditorBrushCollectionEntry();
                case EChipType.CT_ConveyorBelt:
                    return new EditorBrushConveyorBelt();
                case EChipType.CT_Gnomes:
                    return new EditorBrushGnomes();
                case EChipType.CT_RedCarpetPath:
                    return new EditorBrushRedCarpetPath();
                case EChipType.CT_Gravity:
                    return new Editor_BrusGravity();
                case EChipType.CT_BirthPoint:
                    return new Editor_BrusBirthPoint();
                case EChipType.CT_BirthPointWeight:
                    return new Editor_BrusBirthPointWeight();
                case EChipType.CT_BirthPointLoop:
                    return new Editor_BrusBirthPointLoop();
                case EChipType.CT_ConveyorBeltLink:
                    return new Editor_BrushLink();
                case EChipType.CT_Portal:
                    return new Editor_BrushPortal();
                case EChipType.CT_Cell:
                    return new Editor_BrushCopy();
                case EChipType.CT_Wall:
                    return new EditorBrushWall();
                case EChipType.CT_Case2x2:
                case EChipType.CT_Case2x1:
                case EChipType.CT_Case1x2:
                    return new EditorBrushCase();
                case EChipType.CT_Camera:
                    return new EditorBrushCamera();
                default:
                    return new EditorBrusBlock();
            }
        }

        public virtual void OnSelected()
        {
        }

        public virtual void OnUnSelected()
        {
        }

        public virtual void OnGUI(EditorGridPanel gridDrawer)
        {
        }

        public virtual void Cancel()
        {
        }

        /// <summary>
        /// `x` and `y` are grid cell indices; `mousePosition` is the raw pointer position, which
        /// the wall brush uses to choose an edge.
        /// </summary>
        public abstract void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition);

        public abstract void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition);

        public abstract void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition);
    }

    /// <summary>
    /// Places and removes a one-cell chip (background, block, henhouse, mailbox, random chips...); a drag keeps the
    /// grade chosen by the first click.
    /// </summary>
    public class EditorBrusBlock : EditorBrush
    {
        /// <summary>
        /// The cell last acted on. `MouseUpdate` compares against it so that repeated drag events
        /// over the same cell do not repeat `Place` or `Remove`.
        /// </summary>
        public Pos currentmousePos;

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // Reset on every press, so clicking the same cell twice still acts both times.
            currentmousePos = new Pos(x, y);
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, Chip_Tool);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, Chip_Tool);
            }
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            Pos pos = new Pos(x, y);
            // For example, if a drag started at (3,4) and the pointer is still on (3,4), nothing
            // happens; moving to (4,4) stores (4,4) and acts on that cell once.
            if (currentmousePos.Equal(pos))
            {
                return;
            }
            currentmousePos = pos;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                // Differs from the press only in the extra arguments passed to `Place`; removal
                // while dragging is the same call as on a press.
                SingletonBase<EditorLevelDataMgr>.GetInstance().Place(x, y, Chip_Tool, false, -1, true);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(x, y, Chip_Tool);
            }
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            int x;
            int y;
            // Reads `Input.mousePosition` rather than an event position. The preview is skipped
            // when the pointer is outside the grid or on an invalid index.
            if (!gridDrawer.GetGridIdx(Input.mousePosition, out x, out y))
                return;
            if (!gridDrawer.IsIndexValid(x, y))
                return;
            SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(x, y, gridDrawer, Chip_Tool);
        }
    }

    /// <summary>Puts a wall on (left) or takes it off (right) the cell edge nearest to the mouse.</summary>
    public class EditorBrushWall : EditorBrush
    {
        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            var mgr = SingletonBase<EditorLevelDataMgr>.GetInstance();
            // A negative direction means no edge was resolved for this position, and the click is
            // ignored. Dragging does nothing for walls; only the press acts.
            int dir = mgr.GetDir(gridDrawer, mousePosition, x, y);
            if (dir < 0)
            {
                return;
            }
            if (evt == eEditorSimulateMouseButton.Left)
            {
                mgr.PlaceWall(Chip_Tool, x, y, dir);
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                mgr.RemoveWall(Chip_Tool, x, y, dir);
            }
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }
    }

    /// <summary>Places (left) or removes (right) a case covering 2x2, 2x1 or 1x2 cells from the clicked one.</summary>
    public class EditorBrushCase : EditorBrush
    {
        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            var mgr = SingletonBase<EditorLevelDataMgr>.GetInstance();
            // Width and height come from the brush type: `Case2x2` gives 2x2, `Case2x1` gives
            // width 2 and height 1, and `Case1x2` gives width 1 and height 2.
            int width = BrushType == EChipType.CT_Case1x2 ? 1 : 2;
            int height = BrushType == EChipType.CT_Case2x1 ? 1 : 2;
            if (evt == eEditorSimulateMouseButton.Left)
            {
                mgr.PlaceCase(x, y, width, height, Chip_Tool);
            }
            else if (evt == eEditorSimulateMouseButton.Right && mgr.GetBoardCell(x, y) != null)
            {
                mgr.RemoveCase(x, y, width, height, Chip_Tool);
            }
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void OnGUI(EditorGridPanel gridDrawer)
        {
            int x;
            int y;
            if (gridDrawer.GetGridIdx(Input.mousePosition, out x, out y) && gridDrawer.IsIndexValid(x, y))
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().DrawRect(x, y, gridDrawer, Chip_Tool);
            }
        }
    }

    /// <summary>Adds a camera over the cells dragged across; the camera panel moves, resizes and removes it.</summary>
    public class EditorBrushCamera : EditorBrush
    {
        /// <summary>
        /// The drag start cell, recorded on press and read on release to form the camera rectangle.
        /// </summary>
        int _startX;
        int _startY;
        bool _dragging;

        public override void MouseDown(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            // A right press clears the flag, so the following release adds nothing.
            _dragging = evt == eEditorSimulateMouseButton.Left;
            _startX = x;
            _startY = y;
        }

        public override void MouseUpdate(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
        }

        public override void MouseUp(EditorGridPanel gridDrawer, eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition)
        {
            if (!_dragging)
            {
                return;
            }
            _dragging = false;
            // Corners are normalized to min and max, so the drag direction does not matter. For
            // example, a start of (5,2) and a release at (1,6) give (1,2)-(5,6).
            SingletonBase<EditorCameraManager>.GetInstance().AddCamera(Mathf.Min(_startX, x), Mathf.Min(_startY, y),
                                                                       Mathf.Max(_startX, x), Mathf.Max(_startY, y));
        }

        public override void Cancel()
        {
            // Clearing the flag makes the next `MouseUp` return early, so a cancelled drag adds no
            // camera.
            _dragging = false;
        }
    }
}
