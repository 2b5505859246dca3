/*
 * Keeps a per-cell record of where a layered chip type sits and draws it as tiles on the corner
 * grid between cells, each tile picked by a 4-bit mask of its occupied neighbours. Spawn, destroy,
 * conveyor and group calls update the cell arrays, set _dirty and call Tick. Tick rebuilds every
 * corner of every group, keeping tiles whose key is unchanged and returning the rest to the
 * SpineManager cache. Grouping gives chosen cells their own group number and corner grid, so their
 * tiles are built apart from the shared grid. Subclasses supply the spawn call through
 * GetSpineInstance.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using System.Collections.Generic;

namespace IxneLix.Common.Game.Display
{
    public abstract class DisplayChipSetController
    {
        /// <summary>
        /// Holds one corner grid per group number above 0, at index g-1. The list is kept across
        /// CancelGroup and reused by later SetGroup calls.
        /// </summary>
        protected List<SpineInstance[,]> _groupSpines = new List<SpineInstance[,]>();
        /// <summary>
        /// Corner grid for group 0, one larger than the board on each axis.
        /// </summary>
        protected SpineInstance[,] _spines;
        protected bool _dirty;
        /// <summary>
        /// _existChips marks the cells holding this chip. _groups gives each cell's group number,
        /// where 0 means ungrouped.
        /// </summary>
        protected bool[,] _existChips;
        protected Dictionary<ICell, SpineInstance[,]> _groupPosSpinesDict = new Dictionary<ICell, SpineInstance[,]>();
        /// <summary>
        /// Sort layer used for spawning. Subclasses read .Value, so a spawn must set it before any
        /// Tick creates a tile.
        /// </summary>
        protected int? _sortLayer;

        private int _groupCount;
        private int[,] _groups;
        private PBChip _chipData;
        private string _chipKeyPrefix;
        private ChessBoard _chessBoard;
        public DisplayChipSetController(Level level, uint chipId, string chipKeyPrefix)
        {
            _chipData = LevelController.GetChipData(chipId);
            _chipKeyPrefix = chipKeyPrefix;
            _chessBoard = level.ChessBoard;
            _spines = new SpineInstance[_chessBoard.Data.width + 1, _chessBoard.Data.height + 1];
            _existChips = new bool[_chessBoard.Data.width, _chessBoard.Data.height];
            _groups = new int[_chessBoard.Data.width, _chessBoard.Data.height];
        }
        protected void Tick()
        {
            if (!_dirty)
            {
                return;
            }
            _dirty = false;
            // Group numbers run from 0 to _groupCount inclusive, and a cell counts only in the
            // pass that matches its group.
            for (int g = 0; g <= _groupCount; g++)
            {
                for (int i = 0; i < _spines.GetLength(0); i++)
                {
                    for (int j = 0; j < _spines.GetLength(1); j++)
                    {
                        int num = 0;
                        Position position = new Position(i, j);
                        // Bits are 1 for Left, 2 for the cell itself, 4 for Down and 8 for
                        // DownLeft. For example, if the cell itself and Left hold chips in this
                        // group, num is 3 and the key is the prefix plus "3".
                        if (HasChip(position.Left, g)) { num |= 1; }
                        if (HasChip(position, g)) { num |= 2; }
                        if (HasChip(position.Down, g)) { num |= 4; }
                        if (HasChip(position.DownLeft, g)) { num |= 8; }

                        var _spinesInGroup = g == 0 ? _spines : _groupSpines[g - 1];
                        // num never exceeds 15, so the else branch handles only the empty corner
                        // (0).
                        if (num > 0 && num <= 15)
                        {
                            string key = _chipKeyPrefix + num;
                            if (_spinesInGroup[i, j] != null)
                            {
                                // The same key means the tile already matches, so it is left in
                                // place.
                                if (_spinesInGroup[i, j].m_SpineKey == key) continue;
                                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_spinesInGroup[i, j]);
                                _spinesInGroup[i, j] = null;
                            }
                            Vector3 pos1 = LevelDisplayController.Inst.GetPos(position);
                            Vector3 pos2 = LevelDisplayController.Inst.GetPos(position.DownLeft);
                            // The tile is placed at the midpoint of the cell at (i, j) and its
                            // DownLeft cell.
                            SpineInstance spine = GetSpineInstance(key, (pos1 + pos2) / 2);
                            _spinesInGroup[i, j] = spine;
                        }
                        else
                        {
                            // The slot's entry is handed to the cache and the slot is cleared.
                            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_spinesInGroup[i, j]);
                            _spinesInGroup[i, j] = null;
                        }
                    }
                }
            }
        }

        protected abstract SpineInstance GetSpineInstance(string key, Vector3 pos);

        /// <summary>
        /// Positions outside the cell grid, such as Left of column 0, count as empty. The corner
        /// loops reach them at the board edges.
        /// </summary>
        private bool HasChip(Position pos, int group)
        {
            if (pos.X >= 0 && pos.X < _existChips.GetLength(0) && pos.Y >= 0 && pos.Y < _existChips.GetLength(1))
            {
                return _existChips[pos.X, pos.Y] && _groups[pos.X, pos.Y] == group;
            }
            return false;
        }
        /// <summary>
        /// Works as a dry run of Tick for removing the chip at cell. It clears the cell's flag,
        /// collects the tiles that would be replaced or dropped without touching them, then
        /// restores the flag. Empty corners add their slot as it is, so entries can be null.
        /// </summary>
        protected List<SpineInstance> GetRemovebleChip(ICell cell)
        {
            bool hasObj = _existChips[cell.Pos.X, cell.Pos.Y];
            _existChips[cell.Pos.X, cell.Pos.Y] = false;
            List<SpineInstance> list = new List<SpineInstance>();
            for (int g = 0; g <= _groupCount; g++)
            {
                for (int i = 0; i < _spines.GetLength(0); i++)
                {
                    for (int j = 0; j < _spines.GetLength(1); j++)
                    {
                        int num = 0;
                        Position position = new Position(i, j);
                        if (HasChip(position.Left, g)) { num |= 1; }
                        if (HasChip(position, g)) { num |= 2; }
                        if (HasChip(position.Down, g)) { num |= 4; }
                        if (HasChip(position.DownLeft, g)) { num |= 8; }
                        var _spinesInGroup = g == 0 ? _spines : _groupSpines[g - 1];
                        if (num > 0 && num <= 15)
                        {
                            string key = _chipKeyPrefix + num;
                            if (_spinesInGroup[i, j] != null)
                            {
                                if (_spinesInGroup[i, j].m_SpineKey == key) continue;
                                list.Add(_spinesInGroup[i, j]);
                            }
                        }
                        else
                        {
                            list.Add(_spinesInGroup[i, j]);
                        }
                    }
                }
            }
            _existChips[cell.Pos.X, cell.Pos.Y] = hasObj;
            return list;
        }

        /// <summary>
        /// 设置显示层级
        /// </summary>
        public void SetLayer(SpineInstance spine, int group)
        {
            // Every child renderer gets show_layer + group + 2. For example, show_layer 10 and
            // group 1 give sortingOrder 13.
            Renderer[] rendererList = spine.GetComponentsInChildren<Renderer>();
            if (rendererList != null && rendererList.Length > 0)
            {
                for (int i = 0; i < rendererList.Length; i++)
                {
                    // 默认层级加群组排序
                    rendererList[i].sortingOrder = (int)_chipData.show_layer + group + 2;
                }
            }
        }
        /// <summary>
        /// Each listed cell opens a new group numbered after the current count; for example, two
        /// cells with none grouped get groups 1 and 2. Its grid comes from _groupSpines and is
        /// reused when already allocated. Listing a cell again before CancelGroup makes
        /// Dictionary.Add throw. Only cells holding a chip have their group set.
        /// </summary>
        public void SetGroup(List<ICell> cells)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                _groupCount++;
                if (_groupSpines.Count < _groupCount)
                {
                    _groupSpines.Add(new SpineInstance[_spines.GetLength(0), _spines.GetLength(1)]);
                }
                _groupPosSpinesDict.Add(cells[i], _groupSpines[_groupCount - 1]);
                if (_existChips[cells[i].Pos.X, cells[i].Pos.Y])
                {
                    _groups[cells[i].Pos.X, cells[i].Pos.Y] = _groupCount;
                }
            }
            _dirty = true;
            Tick();
        }

        /// <summary>
        /// Caches every tile in the group grids, resets all cells to group 0 and redraws, so
        /// grouped chips go back to the shared grid.
        /// </summary>
        public void CancelGroup()
        {
            _groupCount = 0;
            _groupPosSpinesDict.Clear();
            for (int g = 0; g < _groupSpines.Count; g++)
            {
                for (int i = 0; i < _groupSpines[g].GetLength(0); i++)
                {
                    for (int j = 0; j < _groupSpines[g].GetLength(1); j++)
                    {
                        if (_groupSpines[g][i, j] != null)
                        {
                            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_groupSpines[g][i, j]);
                            _groupSpines[g][i, j] = null;
                        }
                    }
                }
            }
            for (int i = 0; i < _groups.GetLength(0); i++)
            {
                for (int j = 0; j < _groups.GetLength(1); j++)
                {
                    _groups[i, j] = 0;
                }
            }
            _dirty = true;
            Tick();
        }

        /// <summary>
        /// Returns the non-null tiles in the grid registered for groupCell, or null when the cell
        /// was never passed to SetGroup.
        /// </summary>
        public List<SpineInstance> GetGroupSpines(ICell groupCell)
        {
            if (_groupPosSpinesDict.ContainsKey(groupCell))
            {
                List<SpineInstance> list = new List<SpineInstance>();
                var _spinesInGroup = _groupPosSpinesDict[groupCell];
                for (int i = 0; i < _spinesInGroup.GetLength(0); i++)
                {
                    for (int j = 0; j < _spinesInGroup.GetLength(1); j++)
                    {
                        if (_spinesInGroup[i, j] != null)
                        {
                            list.Add(_spinesInGroup[i, j]);
                        }
                    }
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// fromCells[i] is matched with toCells[i]. All sources are cleared before any destination
        /// is set, so a chip moving into a cell that another chip is leaving in the same move stays
        /// marked, whatever the list order.
        /// </summary>
        public virtual void OnConveyorMove(List<ICell> fromCells, List<ICell> toCells)
        {
            List<Position> value = new List<Position>();
            for (int i = 0; i < fromCells.Count; i++)
            {
                if (_existChips[fromCells[i].Pos.X, fromCells[i].Pos.Y])
                {
                    value.Add(toCells[i].Pos);
                    _existChips[fromCells[i].Pos.X, fromCells[i].Pos.Y] = false;
                }
            }
            for (int i = 0; i < value.Count; i++)
            {
                _existChips[value[i].X, value[i].Y] = true;
            }
            _dirty = true;
            Tick();
        }
        public virtual void OnCellChipSpawn(ICell cell, ICellChip chip, int? sortLayer = null)
        {
            _existChips[cell.Pos.X, cell.Pos.Y] = true;
            _dirty = true;
            // An explicit argument wins, then the last stored value, then show_layer. For example,
            // spawns with null, 5 and null give show_layer, 5 and 5.
            _sortLayer = sortLayer ?? _sortLayer ?? (int)_chipData.show_layer;
            Tick();
        }
        public virtual void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            _existChips[cell.Pos.X, cell.Pos.Y] = false;
            _dirty = true;
            Tick();
        }
        /// <summary>
        /// Does nothing in the base class; subclasses override it.
        /// </summary>
        public virtual void OnCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {

        }
    }
}
