/*
 * Tracks at most one selected board cell and turns each Select call into select and unselect
 * events for listeners. With nothing selected, a click selects the cell. Clicking the same cell
 * clears the selection, and so does clicking any of its four direct neighbours. Clicking any other
 * cell moves the selection there. On a change, the old cell's unselect event is raised before the
 * new cell's select event, and SelectedPastTime is reset to zero whenever a cell becomes selected.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class CellMatchController : SingletonDestroyOnLoad<CellMatchController>
    {
        public event DelegateSelectCell OnSelectCell;
       
        public event DelegateUnSelectCell OnUnSelectCell;

        private ICell _selectedCell;

        public ICell SelectedCell {get{ return _selectedCell; }}

        public float SelectedPastTime;
        
        public void Select(ICell cell)
        {
            if (_selectedCell == null)
            {
                _selectedCell = cell;
                SelectedPastTime = 0;
                RaiseSelectCell(_selectedCell);
            }
            else
            {
                if (_selectedCell == cell)
                {
                    // The event is raised before the field is cleared, so handlers that read
                    // SelectedCell during it still see the old cell.
                    RaiseUnSelectCell(_selectedCell);
                    _selectedCell = null;
                }else
                {
                    var sp = _selectedCell.Pos;
                    var cp = cell.Pos;
                    // The clicked cell is not adjacent to the selected one, so the selection jumps
                    // to it. For example, with (2,2) selected, clicking (4,2) selects (4,2).
                    if (!cp.IsDownNeighborOf(sp) && !cp.IsUpNeighborOf(sp) && !cp.IsLeftNeighborOf(sp) && !cp.IsRightNeighborOf(sp))
                    {
                        RaiseUnSelectCell(_selectedCell);
                        _selectedCell = cell;
                        SelectedPastTime = 0;
                        RaiseSelectCell(_selectedCell);
                    }else
                    {
                        // The clicked cell is adjacent, so the selection is cleared without
                        // selecting the new cell, and only the unselect event fires.
                        RaiseUnSelectCell(_selectedCell);
                        _selectedCell = null;
                    }
                }
            }
        }

        public void UnSelect()
        {
            if (_selectedCell != null)
            {
                RaiseUnSelectCell(_selectedCell);
                _selectedCell = null;
            }
        }

        private void RaiseSelectCell(ICell cell)
        {
            if (OnSelectCell != null)
            {
                OnSelectCell(cell);
            }
        }

       
        private void RaiseUnSelectCell(ICell cell)
        {
            if (OnUnSelectCell != null)
            {
                OnUnSelectCell(cell);
            }
        }
    }
}
