/*
 * Builds the board's cell visuals from a cell array: one "Cell" spine per cell, placed at the
 * cell's position and parented under the spawner root, with a CellInput that carries the cell's
 * position, board and owner. A second pass walks every grid corner, builds a 4-bit mask of which
 * surrounding cells exist, and places a border piece chosen by that mask. When a cell spine
 * finishes loading, its CellInput is moved onto the loaded object. GetCell looks up the spine
 * object registered for a position.
 */
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayCell : SingletonDestroyOnLoad<DisplayCell>
    {
        /// <summary>
        /// Maps a position to its cell's spine object. If the array repeats a position, the first
        /// spine is kept here, but every spine still goes into _cellSpins.
        /// </summary>
        private Dictionary<Position, GameObject> _cells = new Dictionary<Position, GameObject>();
        private List<SpineInstance> _cellSpins = new List<SpineInstance>();
        private List<SpineInstance> _cellBorderSpins = new List<SpineInstance>();
        public DisplayCell() { }

        public void Initialize(Cell[] cells)
        {
            ChessBoard chessBoard = LevelController.Inst.Level.ChessBoard;
            for (int i = 0; i < cells.Length; i++)
            {
                Cell cell = cells[i];
                SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("Cell", ESpineType.Cell, LayerMask.NameToLayer("ChessBoard"));
                if (!_cells.ContainsKey(cell.Pos))
                {
                    _cells.Add(cell.Pos, spine.gameObject);
                }
                spine.SetPostion(LevelDisplayController.Inst.GetPos(cell));
                spine.SetParent(Spawner.Inst.Root);
                spine.SetScale(Vector3.one);
                // Added to the root first so that SpineLoadedComplete can copy its fields onto the
                // loaded object.
                CellInput inputComponent = spine.rootTran.gameObject.AddComponent<CellInput>();
                inputComponent.Pos = cells[i].Pos;
                inputComponent.ChessBoard = chessBoard;
                inputComponent.CellOwner = cell;
                spine.AddLoadedCallBack(SpineLoadedComplete);
                _cellSpins.Add(spine);
            }
            int cellsWidth = chessBoard.Data.width;
            int cellsHeight = chessBoard.Data.height;
            float halfSize = LevelDisplayController.Inst.CellSize - 1f; // cell大小-1画这个边框
            // Corners run one past the cell count on each axis, so a board of W by H cells has
            // (W+1) by (H+1) corners.
            for (int i = 0; i < cellsWidth + 1; i++)
            {
                for (int j = 0; j < cellsHeight + 1; j++)
                {
                    // Bits are 1 for Left, 2 for the cell itself, 4 for Down and 8 for DownLeft.
                    // For example, if only the cell itself and Down exist, num is 2|4 = 6 and the
                    // key is "cell_6".
                    int num = 0;
                    Position position = new Position(i, j);
                    if (chessBoard.GetCell(position.Left, false) != null) { num |= 1; }
                    if (chessBoard.GetCell(position, false) != null) { num |= 2; }
                    if (chessBoard.GetCell(position.Down, false) != null) { num |= 4; }
                    if (chessBoard.GetCell(position.DownLeft, false) != null) { num |= 8; }
                    // A corner with no neighbouring cell (0) or with all four (15) gets no border
                    // piece.
                    if (num > 0 && num < 15)
                    {
                        string key = string.Format("cell_{0}", num);
                        SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(key, ESpineType.Edge, LayerMask.NameToLayer("ChessBoard"));
                        Vector3 pos1 = LevelDisplayController.Inst.GetPos(position);
                        Vector3 pos2 = LevelDisplayController.Inst.GetPos(position.DownLeft);
                        pos2.x += halfSize;
                        pos2.y += halfSize;
                        // For example, pos1 (2,2), pos2 (1,1) and halfSize 0.5 give a shifted pos2
                        // of (1.5,1.5), so the piece lands at (1.75,1.75).
                        spine.SetPostion((pos1 + pos2) / 2);
                        spine.SetParent(Spawner.Inst.Root);
                        spine.SetScale(Vector3.one);
                        _cellBorderSpins.Add(spine);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once a cell spine's object has loaded. If SpineObj is null, nothing moves and the
        /// CellInput stays on the root.
        /// </summary>
        private void SpineLoadedComplete(SpineInstance spineSystem)
        {
            if (spineSystem.SpineObj != null)
            {
                CellInput oldInput = spineSystem.rootTran.gameObject.GetComponent<CellInput>();
                CellInput newInput = spineSystem.SpineObj.AddComponent<CellInput>();
                newInput.Pos = oldInput.Pos;
                newInput.ChessBoard = oldInput.ChessBoard;
                newInput.CellOwner = oldInput.CellOwner;

                Object.DestroyImmediate(oldInput);
            }
        }

        public GameObject GetCell(Position pos)
        {
            GameObject go;
            if (_cells.TryGetValue(pos, out go))
            {
                return go;
            }
            return null;
        }

        public override void OnDestroy()
        {

        }
    }
}
