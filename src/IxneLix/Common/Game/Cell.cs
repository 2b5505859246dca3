using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IxneLix.Common.Config;
using System;
using ESide = IxneLix.Common.Config.ESide;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 棋盘格子状态
    /// </summary>
    public class Cell : LevelListenerBindPBData<PBCell>, ICell
    {
        /// <summary>
        /// Every chip present in the cell, including chips anchored in another cell that only
        /// occupy this one through AddOccupiedChip; the role lists below hold subsets of it.
        /// </summary>
        private LinkedList<ICellChip> _chips;
        /// <summary>
        /// Role lists filled by OnAddChip from each chip's Could* capabilities, so one chip may sit
        /// in several of them. They are created in SetupChipsGroup, not in the constructor. Only
        /// _destroyableChips keeps a sort order (DestroyPriority); the others keep insertion order.
        /// </summary>
        private CellFallingChips _fallingChips;
        private CellGroupChips _matchChips;
        private CellGroupChips _swapChips;
        private CellGroupChips _destroyableChips;
        private CellGroupChips _reshulffleChips;
        /// <summary>
        /// Blocker sets work as reference counts: the matching flag (BlockSwap, BlockMove,
        /// BlockMatch, BlockRainbowSelect) is set when the first blocker arrives and cleared only
        /// when its set becomes empty again.
        /// </summary>
        private readonly HashSet<ICellChip> _blockSwapChips = new HashSet<ICellChip>();
        private readonly HashSet<ICellChip> _blockMoveChips = new HashSet<ICellChip>();
        private readonly HashSet<ICellChip> _blockMatchChips = new HashSet<ICellChip>();
        private readonly HashSet<ICellChip>  _blockRainbowSelectChips = new HashSet<ICellChip>();
        /// <summary>
        /// Lock sets keyed by the cell that asked for the lock. A lock holds while any requester
        /// remains, so each requester has to release its own entry.
        /// </summary>
        private readonly HashSet<ICell> _fallingLocks = new HashSet<ICell>();
        private readonly HashSet<Cell> _matchLocks = new HashSet<Cell>();
        private readonly HashSet<ICell> _swapLocks = new HashSet<ICell>();

        /// <summary>
        /// Merged drop table built from this cell's drop points in SetupInitializeDropTable; it
        /// stays null when the cell has no drop point.
        /// </summary>
        public DropTable InitializeDropTable;
        /// <summary>
        /// Shared empty result for the role getters when a flag or check excludes the cell, so
        /// callers get an empty array rather than null.
        /// </summary>
        private static readonly ICellChip[] _sEmptyCellChips = new ICellChip[] { };

        /// <summary>
        /// Indexed by (int)eCellState in GetState and EnterState, so its order has to follow the
        /// enum values.
        /// </summary>
        private ICellStateAction[] _stateActions;
        private ICellStateAction _currentStateAction;
        /// <summary>
        /// Bit set of eCellFlag values, changed only through SetFlag and RemoveFlag so the KiteFly
        /// registration stays in step.
        /// </summary>
        private int _flag;

        /// <summary>
        /// Only records container, position and empty neighbour links. Chip groups, state actions
        /// and the drop table come later in Setup, so no chip can be added before Setup has run.
        /// </summary>
        public Cell(PBCell data, ICellContainer container, Position pos)
            : base(data)
        {
            this.Container = container;
            this.Pos = pos;

            IsEnableFalling = false;
            InitializeDropTable = null;

            _chips = new LinkedList<ICellChip>();
            PreCells = new List<ICell>();
            PreDiagonalCells = new List<ICell>();
            NextStraightCell = null;
            PreStraightCell = null;
            NextLeftCell = null;
            NextRightCell = null;
            PreState = eCellState.None;
            _flag = 0;
        }

        /// <summary>
        /// Copies the list into a new array on each call; changing the array does not change the
        /// cell.
        /// </summary>
        public ICellChip[] Chips { get { return _chips.ToArray(); } }

        public ICellChip FirstChip
        {
            get { return _chips.First != null ? _chips.First.Value : null; }
        }
        public LinkedListNode<ICellChip> FirstChipNode
        {
            get { return _chips.First; }
        }
        /// <summary>
        /// True when a chip owned by this cell is in a group that UtilLayer.IsMutex reports against
        /// the color-chip group index. Chips whose Cell is another cell, the extra parts of
        /// multi-cell blocks, are skipped.
        /// </summary>
        public bool HasDefaultLayerChips
        {
            get {
                LinkedListNode<ICellChip> node = _chips.First;
                while (node != null)
                {
                    if (node.Value.Cell != this)
                    {
                        node = node.Next;
                        continue;
                    }
                    if (SingletonBase<MatchGame.MatchEditor.UtilLayer>.GetInstance().IsMutex(node.Value.Data.group_index, Match3Config.ColorChipGroupIndex))
                    {
                        return true;
                    }
                    node = node.Next;
                }
                return false;
            }
        }

        /// <summary>
        /// Turns each layer entry of this cell's level data into flags, walls, a birth pattern or
        /// chips. Entries whose chip id has no chip data are skipped. AddChip is used, so Setup
        /// must already have built the chip groups. Walls also flag the neighbouring cell, and that
        /// only happens when Container can already return that neighbour.
        /// </summary>
        public void SetupChips()
        {
            if (Data.cell_layer == null) return;
            for (int i = 0, cnt = Data.cell_layer.Count; i < cnt; ++i)
            {
                var cellLayerData = Data.cell_layer[i];
                PBChip chipData = LevelController.GetChipData(cellLayerData.chip_id);
                if (chipData == null)
                {
                    continue;
                }

                switch (chipData.chip_type)
                {
                    // Zone marker types only set a flag on the cell and add no chip.
                    case EChipType.CT_NoReshuffle:SetFlag((int)eCellFlag.NoReshuffe); break;//不洗牌区域.
                    case EChipType.CT_NoMatch: SetFlag((int)eCellFlag.NoMatch); break;//不消除区域.
                    case EChipType.CT_NoBoosters: SetFlag((int)eCellFlag.NoBoosters); break;//无炸弹区域.
                    // Creates the board's AreaSet on first use, then registers this cell in it.
                    case EChipType.CT_Area:
                        SetFlag((int)eCellFlag.Area);
                        if(SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.AreaSet == null)
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.AreaSet = new AreaSet();
                        }
                        SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.AreaSet.Add(this);
                        break; //清除目标区域.
                    // Both random types store the birth pattern id and chip type in
                    // BirthPatternKey. Only CT_InitGroup also marks the cell as belonging to a
                    // random group.
                    case EChipType.CT_InitRandom: //初始随机.
                    case EChipType.CT_InitGroup:  //随机组.
                        this.BirthPatternKey = new BirthPatternKey
                        {
                            ID = cellLayerData.birth_pattern_id,
                            Type = chipData.chip_type
                        };
                        if (chipData.chip_type == EChipType.CT_InitGroup)
                        {
                            SetFlag((int)eCellFlag.BelongToRandomGroup); //该棋子属于随机组
                        }
                        break;

                    // sides needs four entries in up, right, down, left order, the same 0–3 order
                    // used by GetWall and OnWallDestroyed. A negative grade means no wall on that
                    // side. A wall that can block movement flags this cell, and when its grade is
                    // above zero it also flags the facing side of the neighbour. For example, an
                    // up wall of grade 2 sets UpWall here and DownWall on the cell at Pos.Up,
                    // while grade 0 sets only UpWall here.
                    case EChipType.CT_Wall:
                        //墙从上左下右开始算
                        List<PBLayerSide> sides = cellLayerData.sides;
                        if (sides[0].grade >= 0)
                        {
                            PipesUp = ChipFactory.New(chipData, sides[0].grade) as ChipPipes;
                            PipesUp.Side = (int)SideCellChip.Side.Up;
                            PipesUp.Cell = this;
                            if (PipesUp.CouldBlockMove)
                            {
                                SetFlag((int)eCellFlag.UpWall);
                                var nextCell = Container.GetCell(Pos.Up, false);
                                if (sides[0].grade > 0 && nextCell != null)
                                {
                                    nextCell.SetFlag((int)eCellFlag.DownWall);
                                }
                            }
                        }
                        if (sides[1].grade >= 0)
                        {
                            PipesRight = ChipFactory.New(chipData, sides[1].grade) as ChipPipes;
                            PipesRight.Side = (int)SideCellChip.Side.Right;
                            PipesRight.Cell = this;
                            if (PipesRight.CouldBlockMove)
                            {
                                SetFlag((int)eCellFlag.RightWall);
                                var nextCell = Container.GetCell(Pos.Right, false);
                                if (sides[1].grade > 0 && nextCell != null)
                                {
                                    nextCell.SetFlag((int)eCellFlag.LeftWall);
                                }
                            }
                        }
                        if (sides[2].grade >= 0)
                        {
                            PipesDown = ChipFactory.New(chipData, sides[2].grade) as ChipPipes;
                            PipesDown.Side = (int)SideCellChip.Side.Down;
                            PipesDown.Cell = this;
                            if (PipesDown.CouldBlockMove)
                            {
                                SetFlag((int)eCellFlag.DownWall);
                                var nextCell = Container.GetCell(Pos.Down, false);
                                if (sides[2].grade > 0 && nextCell != null)
                                {
                                    nextCell.SetFlag((int)eCellFlag.UpWall);
                                }
                            }
                        }
                        if (sides[3].grade >= 0)
                        {
                            PipesLeft = ChipFactory.New(chipData, sides[3].grade) as ChipPipes;
                            PipesLeft.Side = (int)SideCellChip.Side.Left;
                            PipesLeft.Cell = this;
                            if (PipesLeft.CouldBlockMove)
                            {
                                SetFlag((int)eCellFlag.LeftWall);
                                var nextCell = Container.GetCell(Pos.Left, false);
                                if (sides[3].grade > 0 && nextCell != null)
                                {
                                    nextCell.SetFlag((int)eCellFlag.RightWall);
                                }
                            }
                        }
                        break;
                    // The block is anchored in this cell and also occupies the cell at Pos.Up. The
                    // HasChipType guard stops a second copy when such an entry repeats. The
                    // neighbour gets the chip through AddOccupiedChip, so chip.Cell stays this
                    // cell, and AdditionalCells records the occupied cells so RemoveChip can
                    // release them later.
                    case EChipType.CT_Case1x2: //1x2 障碍块:占 2 个cell
                        if (!HasChipType(EChipType.CT_Case1x2))
                        {
                            ICellChip chip = ChipFactory.New(chipData, cellLayerData.block_grade);
                            if (chip != null)
                            {
                                AddChip(chip);
                            }
                            var targetCell = Container.GetCell(this.Pos.Up, true);
                            if (targetCell != null)
                            {
                                targetCell.AddOccupiedChip(chip);
                            }
                            chip.AdditionalCells = targetCell != null ? new ICell[] { targetCell } : new ICell[0];
                        }
                        break;
                    // Same scheme as the 1x2 block, occupying the cell at Pos.Right.
                    case EChipType.CT_Case2x1: //2x1 障碍块:占 2 个cell
                        if (!HasChipType(chipData.chip_type))
                        {
                            ICellChip chip = ChipFactory.New(chipData, cellLayerData.block_grade);
                            if (chip != null)
                            {
                                AddChip(chip);
                            }
                            var targetCell = Container.GetCell(Pos.Right, true);
                            if (targetCell != null)
                            {
                                targetCell.AddOccupiedChip(chip);
                            }
                            chip.AdditionalCells = targetCell != null ? new ICell[] { targetCell } : new ICell[0];
                        }
                        break;
                    // Occupies the cells at Pos.Up, Pos.UpRight and Pos.Right, so this cell is the
                    // corner opposite Pos.UpRight. AdditionalCells lists only those neighbours
                    // that exist.
                    case EChipType.CT_Case2x2: //2x2 障碍块:占 4 个cell
                        if (!HasChipType(chipData.chip_type))
                        {
                            ICellChip chip = ChipFactory.New(chipData, cellLayerData.block_grade);
                            if (chip != null)
                            {
                                AddChip(chip);
                            }
                            Position[] posArr = new Position[] { Pos.Up, Pos.UpRight, Pos.Right };
                            List<Cell> cellArr = new List<Cell>();
                            foreach (Position pos in posArr)
                            {
                                var targetCell = Container.GetCell(pos, true);
                                if (targetCell != null)
                                {
                                    targetCell.AddOccupiedChip(chip);
                                    cellArr.Add(targetCell);
                                }
                            }
                            chip.AdditionalCells = cellArr.ToArray();
                        }
                        break;

                    // Built directly with its birth pattern id instead of through ChipFactory.
                    case EChipType.CT_Henhouse: //鸡窝围栏
                        AddChip(new ChipHenhouse(chipData, cellLayerData.block_grade, cellLayerData.birth_pattern_id));
                        break;
                    // Any other type goes through ChipFactory with group info and door setting. A
                    // plain color chip placed here marks HaveInitFixedChip.
                    default:
                        {
                            ICellChip chip = ChipFactory.New(chipData, cellLayerData.block_grade, cellLayerData.group_info, cellLayerData.havedoor);
                            if (chip != null)
                            {
                                AddChip(chip);
                                if (chip.ChipType == EChipType.CT_Color)
                                {
                                    SetFlag((int)eCellFlag.HaveInitFixedChip);
                                }
                            }
                        }
                        break;
                }
            }
        }

       

        /// <summary>
        /// side uses the order 0 up, 1 right, 2 down, 3 left. The wall flag is cleared on this cell
        /// and the matching flag on the neighbour across that side. UnReachableDirectly is then
        /// rechecked, because an opened wall can reconnect cells to a filling source. Walls that
        /// could not block movement never set flags, so nothing is rechecked for them.
        /// </summary>
        public void OnWallDestroyed(ICellChip chip, int side)
        {
            chip.OnDestroyed(null);
            if (chip.CouldBlockMove)
            {
                switch (side)
                {
                    case 0:
                        {
                            RemoveFlag((int)eCellFlag.UpWall);
                            var nextCell = Container.GetCell(this.Pos.Up, false);
                            if (nextCell != null)
                            {
                                nextCell.RemoveFlag((int)eCellFlag.DownWall);
                            }
                            break;
                        }
                    case 1:
                        {
                            RemoveFlag((int)eCellFlag.RightWall);
                            var nextCell = Container.GetCell(this.Pos.Right, false);
                            if (nextCell != null)
                            {
                                nextCell.RemoveFlag((int)eCellFlag.LeftWall);
                            }
                            break;
                        }
                    case 2:
                        {
                            RemoveFlag((int)eCellFlag.DownWall);
                            var nextCell = Container.GetCell(this.Pos.Down, false);
                            if (nextCell != null)
                            {
                                nextCell.RemoveFlag((int)eCellFlag.UpWall);
                            }
                            break;
                        }
                    case 3:
                        {
                            RemoveFlag((int)eCellFlag.LeftWall);
                            var nextCell = Container.GetCell(this.Pos.Left, false);
                            if (nextCell != null)
                            {
                                nextCell.RemoveFlag((int)eCellFlag.RightWall);
                            }
                            break;
                        }
                }
                // This cell and each downstream cell are checked one by one. A downstream cell may
                // have been cut off only by this wall while this cell itself was never flagged,
                // and in that case the first call returns at once.
                CheckRemoveDirectlyBlock(this);
                if (this.NextStraightPortalCell != null)
                {
                    CheckRemoveDirectlyBlock(this.NextStraightPortalCell);
                }

                if (this.NextStraightCell != null)
                {
                    CheckRemoveDirectlyBlock(this.NextStraightCell);
                }
                if (this.NextLeftCell != null)
                {
                    CheckRemoveDirectlyBlock(this.NextLeftCell);
                }
                if (this.NextRightCell != null)
                {
                    CheckRemoveDirectlyBlock(this.NextRightCell);
                }
            }
        }
        #region Chip Operation
        /// <summary>
        /// 遍历Cell中的棋子对象方法 - 因为棋子爆炸是个链式反应会产生很多棋子对象，所以需要这个遍历棋子对象的方法
        /// 该方法回先将棋子对象缓存，然后遍历缓存的对象，这样遍历时 Remove 棋子时不会引起错误
        /// </summary>
        /// <param name="action">传进一个棋子对象，棋子对象的操作必须符合action的委托约定</param>
        public void ForeachChip(Action<ICellChip> action)
        {
            var node = _chips.First;
            while (node != null)
            {
                var nextNode = node.Next;
                action.Invoke(node.Value);
                node = nextNode;
            }
        }

        /// <summary>
        /// Creates the chip, calls OnSpawn before attaching it, and adds it with no falling param.
        /// A chip in the color-chip layer turns a Wait cell into Filled. The spawn event is raised
        /// even when the factory returned null, and then it carries a null chip.
        /// </summary>
        public ICellChip SpawnChip(PBChip data, int grade = 0, eSpawnType type = eSpawnType.Default)
        {
            ICellChip chip = ChipFactory.New(data, grade);
            if (chip != null)
            {
                chip.OnSpawn();
                AddChip(chip, null);
            }

            if (chip != null && SingletonBase<MatchGame.MatchEditor.UtilLayer>.GetInstance().IsMutex(chip.Data.group_index, Match3Config.ColorChipGroupIndex))
            {
                if (this.State == eCellState.Wait)
                {
                    EnterState(eCellState.Filled);
                }
            }
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawn(this, chip,type);
            return chip;
        }

        /// <summary>
        /// Registers a chip anchored in another cell. It joins this cell's lists and flags, but
        /// chip.Cell is left unchanged; the owner's RemoveChip later undoes this through
        /// RemoveOccupiedChip.
        /// </summary>
        public void AddOccupiedChip(ICellChip chip)
        {
            OnAddChip(chip);
            _chips.AddLast(chip);
        }

        /// <summary>
        /// Ignored when the chip already belongs to a cell, so callers must first remove it from
        /// its old cell; Swap relies on that order. The falling param is overwritten on every add,
        /// also with null.
        /// </summary>
        public void AddChip(ICellChip chip, ICellFallingParam param = null)
        {
            if (chip.Cell != null) return;

            _fallingChips.Param = param;
            OnAddChip(chip);
            _chips.AddNode(chip);

            chip.Cell = this;
        }

        /// <summary>
        /// Each Could* capability puts the chip into the matching list or blocker set. The first
        /// move blocker also marks the cell UnReachable and spreads UnReachableDirectly downstream
        /// through AddSelfBlock; later blockers only join the set.
        /// </summary>
        private void OnAddChip(ICellChip chip)
        {
            if (chip.CouldFalling)
            {
                _fallingChips.Add(chip);
            }

            if (chip.CouldBlockSwap)
            {
                SetFlag((int)eCellFlag.BlockSwap);
                _blockSwapChips.Add(chip);
            }

            if (chip.CouldBlockMove)
            {
                _blockMoveChips.Add(chip);
                if (!HasFlag(eCellFlag.BlockMove))
                {
                    SetFlag((int)eCellFlag.BlockMove);
                    AddSelfBlock(this);
                }
            }

            // UnBreakable is not counted by a set: any chip that a hammer cannot destroy sets it.
            if (!chip.CouldDestroyByHammer)
            {
                SetFlag((int)eCellFlag.UnBreakable);
            }

            if (chip.CouldInteractive)
            {
                _swapChips.Add(chip);
            }

            if (chip.CouldMatch)
            {
                _matchChips.Add(chip);
            }

            if (chip.CouldBlockMatch)
            {
                SetFlag((int)eCellFlag.BlockMatch);
                _blockMatchChips.Add(chip);
            }

            // A chip that any match, spread or bonus can destroy joins the sorted destroyable
            // list, whose order decides which chip Destroy hits first.
            if (chip.CouldDestroyByMatch ||
                chip.CouldDestroyByBonusSpread ||
                chip.CouldDestroyByBonus)
            {
                _destroyableChips.Add(chip);
            }

            if (chip.CouldReshulffle)
            {
                _reshulffleChips.Add(chip);
            }

            if (chip.CouldBlockRainbowSelect)
            {
                SetFlag((int)eCellFlag.BlockRainbowSelect);
                _blockRainbowSelectChips.Add(chip);
            }
        }

        /// <summary>
        /// Counterpart of AddOccupiedChip; it leaves chip.Cell untouched.
        /// </summary>
        public void RemoveOccupiedChip(ICellChip chip)
        {
            OnRemoveChip(chip);
            _chips.Remove(chip);
        }

        /// <summary>
        /// Only the owning cell can remove a chip; a call from any other cell returns without
        /// effect. After the chip is detached, LastCell keeps this cell, every occupied neighbour
        /// drops the chip, and OnRemoveFromCell runs last, when Cell is already null.
        /// </summary>
        public void RemoveChip(ICellChip chip, ICellDestroyParam param = null)
        {
            if (chip.Cell != this) return;

            OnRemoveChip(chip);
            _chips.RemoveNode(chip);

            chip.LastCell = this;
            chip.Cell = null;

            if (chip.AdditionalCells != null)
            {
                for (int i = 0; i < chip.AdditionalCells.Length; i++)
                {
                    chip.AdditionalCells[i].RemoveOccupiedChip(chip);
                }
                chip.AdditionalCells = null;
            }
            chip.OnRemoveFromCell(this);
        }

        /// <summary>
        /// Mirror of OnAddChip. A counted flag is cleared only when its set empties. Clearing
        /// BlockMove also calls RemoveSelfBlock so that downstream cells can become reachable
        /// again.
        /// </summary>
        private void OnRemoveChip(ICellChip chip)
        {
            if (chip.CouldFalling)
            {
                _fallingChips.Remove(chip);
            }

            if (chip.CouldBlockSwap)
            {
                _blockSwapChips.Remove(chip);
                if (_blockSwapChips.Count < 1)
                {
                    RemoveFlag((int)eCellFlag.BlockSwap);
                }
            }

            if (chip.CouldBlockMove)
            {
                _blockMoveChips.Remove(chip);
                if (_blockMoveChips.Count < 1)
                {
                    RemoveFlag((int)eCellFlag.BlockMove);
                    RemoveSelfBlock(this);
                }
            }

            if (!chip.CouldDestroyByHammer)
            {
                RemoveFlag((int)eCellFlag.UnBreakable);
            }

            if (chip.CouldInteractive)
            {
                _swapChips.Remove(chip);
            }

            if (chip.CouldMatch)
            {
                _matchChips.Remove(chip);
            }

            if (chip.CouldBlockMatch)
            {
                _blockMatchChips.Remove(chip);
                if(_blockMatchChips.Count < 1)
                {
                    RemoveFlag((int)eCellFlag.BlockMatch);
                }
            }

            if (chip.CouldDestroyByMatch ||
                chip.CouldDestroyByBonusSpread ||
                chip.CouldDestroyByBonus)
            {
                _destroyableChips.Remove(chip);
            }

            if(chip.CouldReshulffle)
            {
                _reshulffleChips.Remove(chip);
            }

            if (chip.CouldBlockRainbowSelect)
            {
                _blockRainbowSelectChips.Remove(chip);
                if (_blockRainbowSelectChips.Count < 1)
                {
                    RemoveFlag((int)eCellFlag.BlockRainbowSelect);
                }
            }
        }
        
        /// <summary>
        /// Linear scan in list order; stops at the first chip with that id.
        /// </summary>
        public bool HasChipId(uint chipId)
        {
            var node = _chips.First;
            while (node != null)
            {
                if (node.Value.ChipId == chipId)
                {
                    return true;
                }
                node = node.Next;
            }
            return false;
        }
        
        public bool HasChipType(EChipType chipType)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.ChipType == chipType)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the first chip of that type in list order, or null; RemoveChip(EChipType),
        /// GetChipBonusType and GetColor all depend on this first match.
        /// </summary>
        public ICellChip GetChip(EChipType chipType)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.ChipType == chipType)
                {
                    return node.Value;
                }
            }
            return null;
        }
        
        public ICellChip GetChipById(int chipId)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.ChipId == chipId)
                {
                    return node.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 根据棋子层次的位置获取棋子
        /// </summary>
        public ICellChip GetChip(uint layer)
        {
            // Compares each chip's group index against layer with UtilLayer.IsMutex and returns
            // the first hit in list order, or null.
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (SingletonBase<MatchGame.MatchEditor.UtilLayer>.GetInstance().IsMutex(node.Value.Data.group_index, layer))
                {
                    return node.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 获取最顶上层数的棋子
        /// </summary>
        public ICellChip GetToppestChip()
        {
            // Keeps the chip with the highest show_layer. The comparison is strict, so on a tie
            // the earlier chip wins; an empty cell gives null.
            ICellChip chip = null;
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (chip == null || chip.Data.show_layer < node.Value.Data.show_layer)
                {
                    chip = node.Value;
                }
            }
            return chip;
        }
        
        /// <summary>
        /// Removes only the first chip of that type; others of the same type stay.
        /// </summary>
        public void RemoveChip(EChipType chipType)
        {
            ICellChip chip = GetChip(chipType);
            if (chip != null)
            {
                RemoveChip(chip, null);
            }
        }
        
        public void RemoveChip(int chipId)
        {
            ICellChip chip = GetChipById(chipId);
            if (chip != null)
            {
                RemoveChip(chip, null);
            }
        }
        
        /// <summary>
        /// Reads the bonus type of the first bonus chip, or Bonus_None when there is none.
        /// </summary>
        public EBonusType GetChipBonusType()
        {
            ICellChip chip = GetChip(EChipType.CT_Bonus);
            if (chip != null)
            {
                return chip.Data.bonus_type;
            }

            return EBonusType.Bonus_None;
        }
        
        public EColor GetColor()
        {
            ICellChip chip = GetChip(EChipType.CT_Color);
            if (chip != null)
            {
                return chip.Color;
            }
            return EColor.Color_None;
        }
        #endregion Chip Operation
        #region Block
        /// <summary>
        /// True when some chip asks for auto filling, the cell has no birth pattern and no chip
        /// sits in the color-chip layer. With a birth pattern set, the result is always false.
        /// </summary>
        public bool HasEmptyBlock()
        {
            for (var node = this.FirstChipNode; node != null; node = node.Next)
            {
                if (node.Value.NeedAutoFilling)
                {
                    if(BirthPatternKey == null)
                    {
                        var chip = GetChip(Match3Config.ColorChipGroupIndex);
                        if (chip == null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether every route that could feed chips into cell is closed. A birth point is
        /// never cut off. Any feeding cell (portal predecessor, straight predecessor, PreCells,
        /// PreDiagonalCells) that has neither unreachable flag and is not sealed by a wall keeps
        /// cell reachable; the portal predecessor is not checked for walls. Example: if the only
        /// predecessor is the cell above and it is clear but has DownWall, the result is still
        /// true.
        /// </summary>
        private static bool IsAllPreCellBlock(ICell cell)
        {
            if (cell.IsBirthPoint)
            {
                return false;
            }

            // HasFlag with two bits is true when either one is set, so a predecessor counts as
            // blocked by either flag.
            if (cell.PreStraightPortalCell != null && !cell.PreStraightPortalCell.HasFlag(eCellFlag.UnReachable | eCellFlag.UnReachableDirectly))
            {
                return false;
            }

            if (cell.PreStraightCell != null && !cell.PreStraightCell.HasFlag(eCellFlag.UnReachable | eCellFlag.UnReachableDirectly) && !IsPreStraightCellBlockByWall(cell.PreStraightCell, cell))
            {
                return false;
            }
            for (int i = 0; i < cell.PreCells.Count; i++)
            {
                if (!cell.PreCells[i].HasFlag(eCellFlag.UnReachable | eCellFlag.UnReachableDirectly) && !IsPreStraightCellBlockByWall(cell.PreCells[i], cell))
                {
                    return false;
                }
            }
            for (int i = 0; i < cell.PreDiagonalCells.Count; i++)
            {
                if (!cell.PreDiagonalCells[i].HasFlag(eCellFlag.UnReachable | eCellFlag.UnReachableDirectly) && !IsPreDiagonalCellBlockByWall(cell.PreDiagonalCells[i], cell))  //根据墙壁判断是否真正阻挡了下方
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the cell itself blocked, then asks each downstream cell (portal exit, straight,
        /// left, right) whether it has lost all its feeds. A cell that is already UnReachable
        /// returns at once, so repeated blockers do no further work.
        /// </summary>
        private static void AddSelfBlock(Cell cell)
        {
            if (!cell.HasFlag(eCellFlag.UnReachable))
            {
                cell.SetFlag((int)eCellFlag.UnReachable);
                if (cell.NextStraightPortalCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextStraightPortalCell);
                }

                if (cell.NextStraightCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextStraightCell);
                }
                if (cell.NextLeftCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextLeftCell);
                }
                if (cell.NextRightCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextRightCell);
                }
            }
        }

        /// <summary>
        /// Recursive spread. A cell already marked returns at once, and because the flag is set
        /// before recursing, cyclic links cannot loop. Example: birth point A feeds B, which feeds
        /// C straight below. A blocker in B marks B UnReachable; if C has no other open feed it
        /// gets UnReachableDirectly, and the check moves on to C's own downstream cells.
        /// </summary>
        private static void CheckAddDirectlyBlock(ICell cell)
        {
            if (cell.HasFlag(eCellFlag.UnReachableDirectly))
            {
                return;
            }
            if (IsAllPreCellBlock(cell))
            {
                cell.SetFlag((int)eCellFlag.UnReachableDirectly);
                if (cell.NextStraightPortalCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextStraightPortalCell);
                }

                if (cell.NextStraightCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextStraightCell);
                }

                if (cell.NextLeftCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextLeftCell);
                }

                if (cell.NextRightCell != null)
                {
                    CheckAddDirectlyBlock(cell.NextRightCell);
                }
            }
        }

        /// <summary>
        /// Reverse of AddSelfBlock. It clears UnReachable and rechecks each downstream cell, which
        /// may now have an open feed again.
        /// </summary>
        private static void RemoveSelfBlock(ICell cell)
        {
            if (cell.HasFlag(eCellFlag.UnReachable))
            {
                cell.RemoveFlag((int)eCellFlag.UnReachable);
                if (cell.NextStraightPortalCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextStraightPortalCell);
                }

                if (cell.NextStraightCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextStraightCell);
                }
                if (cell.NextLeftCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextLeftCell);
                }
                if (cell.NextRightCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextRightCell);
                }
            }
        }

        /// <summary>
        /// Only a marked cell is rechecked, and it is cleared as soon as one feed is open again.
        /// The flag is cleared before recursing, so each cell is reopened at most once per pass.
        /// </summary>
        private static void CheckRemoveDirectlyBlock(ICell cell)
        {
            if (!cell.HasFlag(eCellFlag.UnReachableDirectly))
            {
                return;
            }
            if (!IsAllPreCellBlock(cell))
            {
                cell.RemoveFlag((int)eCellFlag.UnReachableDirectly);
                if (cell.NextStraightPortalCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextStraightPortalCell);
                }

                if (cell.NextStraightCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextStraightCell);
                }

                if (cell.NextLeftCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextLeftCell);
                }

                if (cell.NextRightCell != null)
                {
                    CheckRemoveDirectlyBlock(cell.NextRightCell);
                }
            }
        }

        /// <summary>
        /// True when preCell is an orthogonal neighbour of cell and has a wall on the side facing
        /// it, for example preCell directly below cell with UpWall. Only preCell's flags are read.
        /// When the two cells are not orthogonal neighbours, the result is false.
        /// </summary>
        public static bool IsPreStraightCellBlockByWall(ICell preCell, ICell cell)
        {
            if (preCell.Pos.IsDownNeighborOf(cell.Pos) && preCell.HasFlag(eCellFlag.UpWall))
            {
                return true;
            }

            if (preCell.Pos.IsLeftNeighborOf(cell.Pos) && preCell.HasFlag(eCellFlag.RightWall))
            {
                return true;
            }

            if (preCell.Pos.IsUpNeighborOf(cell.Pos) && preCell.HasFlag(eCellFlag.DownWall))
            {
                return true;
            }

            if (preCell.Pos.IsRightNeighborOf(cell.Pos) && preCell.HasFlag(eCellFlag.LeftWall))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A diagonal feed reaches cell through one of the two cells beside both, so it is sealed
        /// only when both routes are shut. For an up-left preCell the four checks are the
        /// combinations that close both routes: preCell right+down, preCell down with cell up,
        /// preCell right with cell left, cell left+up. The other three corners mirror this.
        /// </summary>
        public static bool IsPreDiagonalCellBlockByWall(ICell preCell, ICell cell)
        {
            if (preCell.Pos.IsUpLeftNeighborOf(cell.Pos))
            {
                if (preCell.HasFlag(eCellFlag.RightWall) && preCell.HasFlag(eCellFlag.DownWall) ||
                    (preCell.HasFlag(eCellFlag.DownWall) && cell.HasFlag(eCellFlag.UpWall))||
                    (preCell.HasFlag(eCellFlag.RightWall) && cell.HasFlag(eCellFlag.LeftWall))||
                    (cell.HasFlag(eCellFlag.LeftWall) && cell.HasFlag(eCellFlag.UpWall)))
                {
                    return true;
                }
            }
            if (preCell.Pos.IsUpRightNeighborOf(cell.Pos))
            {
                if (preCell.HasFlag(eCellFlag.LeftWall) && preCell.HasFlag(eCellFlag.DownWall) ||
                    (preCell.HasFlag(eCellFlag.DownWall) && cell.HasFlag(eCellFlag.UpWall))||
                    (preCell.HasFlag(eCellFlag.LeftWall) && cell.HasFlag(eCellFlag.RightWall))||
                    (cell.HasFlag(eCellFlag.RightWall) && cell.HasFlag(eCellFlag.UpWall)))
                {
                    return true;
                }
            }
            if (preCell.Pos.IsDownLeftNeighborOf(cell.Pos))
            {
                if (preCell.HasFlag(eCellFlag.RightWall) && preCell.HasFlag(eCellFlag.UpWall) ||
                    (preCell.HasFlag(eCellFlag.UpWall) && cell.HasFlag(eCellFlag.DownWall))||
                    (preCell.HasFlag(eCellFlag.RightWall) && cell.HasFlag(eCellFlag.LeftWall))||
                    (cell.HasFlag(eCellFlag.LeftWall) && cell.HasFlag(eCellFlag.DownWall)))
                {
                    return true;
                }
            }
            if (preCell.Pos.IsDownRightNeighborOf(cell.Pos))
            {
                if (preCell.HasFlag(eCellFlag.LeftWall) && preCell.HasFlag(eCellFlag.UpWall) ||
                    (preCell.HasFlag(eCellFlag.UpWall) && cell.HasFlag(eCellFlag.DownWall))||
                    (preCell.HasFlag(eCellFlag.LeftWall) && cell.HasFlag(eCellFlag.RightWall))||
                    (cell.HasFlag(eCellFlag.RightWall) && cell.HasFlag(eCellFlag.DownWall)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region SwapChip
        /// <summary>
        /// BlockSwap overrides the plural getters (HasSwapChips, CouldSwapChips). HasSwapChip,
        /// SwapChips and SwapChip ignore the flag, which ForceSwap relies on.
        /// </summary>
        public bool HasSwapChips { get { return !HasFlag(eCellFlag.BlockSwap) && _swapChips.HasChips; } }
        public bool HasSwapChip { get { return _swapChips.HasChips; } }
        public ICellChip[] CouldSwapChips { get { return HasSwapChips ? _swapChips.Chips : _sEmptyCellChips; } }
        public ICellChip[] SwapChips { get { return _swapChips.Chips; } }
        public ICellChip SwapChip { get { return _swapChips.First; } }
        #endregion

        #region MatchChip
        /// <summary>
        /// BlockMatch hides match chips from HasMatchChips and MatchChips, while HasMatchChip and
        /// MatchChip ignore the flag.
        /// </summary>
        public bool HasMatchChips { get { return !HasFlag(eCellFlag.BlockMatch) &&_matchChips.HasChips; } }
        public bool HasMatchChip { get { return _matchChips.HasChips; } }
        public ICellChip MatchChip { get { return _matchChips.First; } }
        public ICellChip[] MatchChips { get { return HasMatchChips ? _matchChips.Chips : _sEmptyCellChips; } }
        #endregion

        #region DestroyableChipQueue
        /// <summary>
        /// First and FirstDestroyableChipNode give the chip with the lowest destroy_priority, the
        /// one Destroy hits first.
        /// </summary>
        public bool HasDestroyableChips { get { return _destroyableChips.HasChips; } }
        public ICellChip FirstDestroyableChip { get { return _destroyableChips.First; } }
        public int DestroyableChipCount { get { return _destroyableChips.Count; } }
        public LinkedListNode<ICellChip> FirstDestroyableChipNode { get { return _destroyableChips.FirstNode; } }
        #endregion

        #region ReshuffleChip
        public bool HasReshulffleChips
        {
            get
            {
                //检测如果有不可以reshufle的棋子， 则不进行reshufle
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    if (node.Value.CouldInteractive && !node.Value.CouldReshulffle)
                        return false;
                }

                // After that veto, no-reshuffle zones and move blockers also exclude the cell, and
                // it needs at least one reshuffle chip.
                return !HasFlag(eCellFlag.NoReshuffe) && !HasFlag(eCellFlag.BlockMove) && _reshulffleChips.HasChips;
            }
        }

        public bool HasReshulffleChip { get { return _reshulffleChips.HasChips; } }
        /// <summary>
        /// Returns the shared empty array whenever HasReshulffleChips rejects the cell.
        /// </summary>
        public ICellChip[] ReshulffleChips { get { return HasReshulffleChips ? _reshulffleChips.Chips : _sEmptyCellChips; } }
        #endregion

        #region BlockMatch
        /// <summary>
        /// Scans the chip list directly instead of reading the BlockMatch flag, which OnAddChip
        /// derives from the same capability.
        /// </summary>
        public bool HasBlockMatchChips
        {
            get
            {
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    if (node.Value.CouldBlockMatch)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Called from Setup. Only the destroyable list gets a comparer; the others append in
        /// arrival order.
        /// </summary>
        private void SetupChipsGroup()
        {
            _fallingChips = new CellFallingChips();
            _matchChips = new CellGroupChips(null);
            _swapChips = new CellGroupChips(null);
            _destroyableChips = new CellGroupChips(DestroyPriority);
            _reshulffleChips = new CellGroupChips(null);
        }

        /// <summary>
        /// Ascending order by destroy_priority. For example, priorities 2 and 5 return -1, so the
        /// chip with 2 goes first in the list and is destroyed first.
        /// </summary>
        private int DestroyPriority(ICellChip lhs, ICellChip rhs)
        {
            if (lhs.Data.destroy_priority < rhs.Data.destroy_priority)
            {
                return -1;
            }
            else if (lhs.Data.destroy_priority > rhs.Data.destroy_priority)
            {
                return 1;
            }
            return 0;
        }

        #region Impl ICell interface
        public ICellContainer Container { get; private set; }

        public Position Pos { get; private set; }

        public BirthPoint BirthPoint { get; private set; }

        public bool IsBirthPoint { get; private set; }

        public Portal Portal { get; private set; }

        public Collector Collector { get; private set; }

        public ChipPipes PipesLeft { get; set; }

        public ChipPipes PipesDown { get; set; }

        public ChipPipes PipesRight { get; set; }

        public ChipPipes PipesUp { get; set; }

        /// <summary>
        /// True if any of the four side pipes exists, whether or not it blocks movement.
        /// </summary>
        public bool HasWall
        {
            get { return PipesLeft != null || PipesDown != null || PipesRight != null || PipesUp != null; }
        }

        /// <summary>
        /// Side 0 is up, 1 right, 2 down, 3 left; any other value returns null. Only this cell's
        /// own pipes are returned, not a neighbour's wall on the shared edge.
        /// </summary>
        public ChipPipes GetWall(int side)
        {
            switch (side)
            {
                case 0: return PipesUp;
                case 1: return PipesRight;
                case 2: return PipesDown;
                case 3: return PipesLeft;
            }
            return null;
        }

        /// <summary>
        /// Gives (eCellState)(-1) until the first EnterState, a value outside the state-action
        /// array.
        /// </summary>
        public eCellState State { get { return _currentStateAction == null ? (eCellState)(-1) : _currentStateAction.State; } }

        /// <summary>
        /// Set by EnterState to the state being left. It stays None through the first EnterState,
        /// because no state was current then.
        /// </summary>
        public eCellState PreState { get; private set; }

        public ICellStateAction CurrentStateAction { get { return _currentStateAction; } }

        public BirthPatternKey BirthPatternKey { get; private set; }

        public bool IsDisableInput { get; set; }

        public List<ICell> PreCells { get; set; }

        public List<ICell> PreDiagonalCells { get; set; }

        public ICell NextStraightPortalCell { get; set; }

        public ICell NextStraightCell { get; set; }

        public ICell PreStraightPortalCell { get; set; }

        public ICell PreStraightCell { get; set; }

        public ICell NextLeftCell { get; set; }

        public ICell NextRightCell { get; set; }

        /// <summary>
        /// Read from level data on each access.
        /// </summary>
        public ESide Gravity { get { return Data.gravity_side; } }
        #endregion Impl ICell interface

        /// <summary>
        /// With several bits in flag, true when any one of them is set.
        /// </summary>
        public bool HasFlag(eCellFlag flag)
        {
            return ((_flag & (int)flag) != 0);
        }

        /// <summary>
        /// ORs the bits in. When they include KiteFly, the cell registers itself with its
        /// container, which must be a ChessBoard for that call.
        /// </summary>
        public void SetFlag(int flag)
        {
            _flag |= flag;
            if ((flag & (int)eCellFlag.KiteFly) != 0)
            {
                (this.Container as ChessBoard).AddKiteFlyTargetCell(this);
            }
        }

        public void SetFlag(eCellFlag flag)
        {
            SetFlag((int)flag);
        }

        public void RemoveFlag(eCellFlag flag)
        {
            RemoveFlag((int)flag);
        }

        /// <summary>
        /// Clears the bits. When they include KiteFly, the cell is removed from the container's
        /// kite target list.
        /// </summary>
        public void RemoveFlag(int flag)
        {
            _flag &= (~flag);
            if ((flag & (int)eCellFlag.KiteFly) != 0)
            {
                (this.Container as ChessBoard).RemoveKiteFlyTargetCell(this);
            }
        }

        /// <summary>
        /// Builds the optional birth point, portal (its target converted with Container.RuntimePos)
        /// and collector from data, then the chip groups, the initial drop table and the state
        /// actions.
        /// </summary>
        public override void Setup()
        {
            if (Data.birth_point != null)
            {
                this.BirthPoint = new BirthPoint(Data.birth_point);
                this.BirthPoint.Cell = this;
                this.BirthPoint.Setup();
                IsBirthPoint = true;
            }
            if (Data.teleporter != null)
            {
                Position pos = this.Container.RuntimePos(Data.teleporter);
                this.Portal = new Portal(pos);
                this.Portal.Cell = this;
                this.Portal.Setup();
            }
            if(Data.collection_point)
            {
                this.Collector = new Collector();
            }

            SetupChipsGroup();
            SetupInitializeDropTable();
            SetupStateActions();
        }

        public override void Start()
        {
        }

        /// <summary>
        /// The trailing names give the enum entry for each slot; GetState and EnterState index this
        /// array by (int)state, so any new state must be inserted at the matching position.
        /// </summary>
        private void SetupStateActions()
        {
            _stateActions = new ICellStateAction[] {
            new CellStatePause(this),       //CS_Pause
            new CellStateWait(this),        //CS_Wait
            new CellStateInFilling(this),   //CS_InFilling
            new CellStateInFillEnd(this),   //CS_InFillEnd
            new CellStateFilled(this) ,     //CS_Filled
            new CellStateJudgeFalling(this),   //CS_JudgeFalling
            new CellStateSwap(this),        //CS_Swap
            new CellStateLock(this) ,       //CS_Lock
            new CellStateFixedLock(this),   //CS_SwapLock
            new CellStateSpawnBonus(this)   //CS_SpawnBonus
            };
        }

        /// <summary>
        /// An undefined state value fails on the array index.
        /// </summary>
        public ICellStateAction GetState(eCellState state)
        {
            return _stateActions[(int)state];
        }

        /// <summary>
        /// Merges the tables of all drop points of this cell. The first table is copied into a new
        /// DropTable, so later Combine calls change this cell's own object and not the level's
        /// table object.
        /// </summary>
        private void SetupInitializeDropTable()
        {
            if (Data.drop_point != null && Data.drop_point.Count > 0)
            {
                for (int i = 0; i < Data.drop_point.Count; i++)
                {
                    uint dropTableId = Data.drop_point[i].pattern_id;
                    EChipType dropTableType = Data.drop_point[i].pattern_type;
                    // A looping birth-point pattern is looked up as the plain birth-point table
                    // with id 0.
                    if (dropTableType == EChipType.CT_BirthPointLoop)
                    {
                        dropTableId = 0;
                        dropTableType = EChipType.CT_BirthPoint;
                    }
                    DropTable table = SingletonDestroyOnLoad<LevelController>.Inst.Level.DropTables.GetDropTable(dropTableId, dropTableType);
                    if (InitializeDropTable == null)
                    {
                        InitializeDropTable = new DropTable(table.Data);
                        InitializeDropTable.Setup();
                    }
                    else
                    {
                        InitializeDropTable.Combine(table);
                    }
                }
            }
        }

        /// <summary>
        /// The old state exits before the new one enters. Then the chips, the birth point and the
        /// CellLogicDelegate listener are told, in that order. Entering the current state again
        /// still runs OnExit and OnEnter.
        /// </summary>
        public void EnterState(eCellState state, ICellStateParam param = null)
        {
            if (_currentStateAction != null)
            {
                PreState = _currentStateAction.State;
                _currentStateAction.OnExit();
            }
            _currentStateAction = _stateActions[(int)state];
            _currentStateAction.OnEnter(param);
            ForeachChip(c => c.OnCellStateChange(state));
            if (this.BirthPoint != null)
            {
                this.BirthPoint.OnCellStateChange(state);
            }
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellStateChange(this);
        }
        
        /// <summary>
        /// wallMask bits are 1 up, 2 right, 4 down, 8 left; for example, 5 destroys the up and down
        /// walls. Up and right read only this cell's pipes. Down and left fall back to the
        /// neighbour's up or right pipe, because a shared edge may be stored on either cell.
        /// </summary>
        public void DestoryWalls(int wallMask,ICellDestroyParam param, BonusTriggerList triggerList = null)
        {
            if ((wallMask & 1) != 0)
            {
                if (PipesUp != null)
                {
                    PipesUp.Destroy(param, triggerList);
                }
            }
            if ((wallMask & 2) != 0)
            {
                if (PipesRight != null)
                {
                    PipesRight.Destroy(param, triggerList);
                }
            }
            if ((wallMask & 4) != 0)
            {
                ChipPipes chip = PipesDown;
                if (chip == null)
                {
                    var nextCell = Container.GetCell(Pos.Down, true);
                    if (nextCell != null)
                    {
                        chip = nextCell.PipesUp;
                    }
                }
                if (chip != null)
                {
                    chip.Destroy(param, triggerList);
                }
            }
            if ((wallMask & 8) != 0)
            {
                ChipPipes chip = PipesLeft;
                if (chip == null)
                {
                    var nextCell = Container.GetCell(Pos.Left, true);
                    if (nextCell != null)
                    {
                        chip = nextCell.PipesRight;
                    }
                }
                if (chip != null)
                {
                    chip.Destroy(param, triggerList);
                }
            }
        }

        /// <summary>
        /// Linear search of the destroyable list; returns null when chip is the last entry or not
        /// in the list.
        /// </summary>
        private ICellChip GetNextDestroyChip(ICellChip chip)
        {
            LinkedListNode<ICellChip> node = _destroyableChips.FirstNode;
            LinkedListNode<ICellChip> foundNode = null;
            while (node != null)
            {
                if (node.Value == chip)
                {
                    foundNode = node.Next;
                    break;
                }
                node = node.Next;
            }
            return (foundNode != null) ? foundNode.Value : null;
        }

        /// <summary>
        /// Same search run backwards; returns null when chip is the first entry or absent.
        /// </summary>
        private ICellChip GetPreviousDestroyChip(ICellChip chip)
        {
            LinkedListNode<ICellChip> node = _destroyableChips.LastNode;
            LinkedListNode<ICellChip> foundNode = null;
            while (node != null)
            {
                if (node.Value == chip)
                {
                    foundNode = node.Previous;
                    break;
                }
                node = node.Previous;
            }
            return (foundNode != null) ? foundNode.Value : null;
        }

        /// <summary>
        /// Hits only the first destroyable chip, the one with the lowest destroy_priority; deeper
        /// chips are reached through the cascade in OnCellChipDestroyed. Returns 0 when there is
        /// nothing destroyable.
        /// </summary>
        public int Destroy(ICellDestroyParam param, BonusTriggerList triggerList = null)
        {
            if (!HasDestroyableChips)
            {
                return 0;
            }
            ICellChip chip = _destroyableChips.First;
            return InnerDestroy(chip, param, triggerList);
        }

        /// <summary>
        /// A DestroyProtect cell takes no damage and scores 0, unless ignoreDestroyProtect is set,
        /// which the cascade uses so the flag guards only the first hit. The chip's own Destroy
        /// receives this cell and reports the score.
        /// </summary>
        private int InnerDestroy(ICellChip chip, ICellDestroyParam param, BonusTriggerList triggerList = null, bool ignoreDestroyProtect = false)
        {
            if (chip == null)
            {
                return 0;
            }
            if (!ignoreDestroyProtect && HasFlag(eCellFlag.DestroyProtect))
            {
                return 0;
            }
            int score = chip.Destroy(param, triggerList, this);
            return score;
        }

        /// <summary>
        /// Callback after a chip of this cell is destroyed. It removes the chip, applies neighbour
        /// damage by destroy type, calls OnDestroyed, updates exposure of chips beneath, may
        /// cascade into the next chip, and lets the collector collect. The returned score adds the
        /// neighbour damage and cascade scores.
        /// </summary>
        public int OnCellChipDestroyed(ICellDestroyParam param, ICellChip chip, BonusTriggerList triggerList, ICell originCell)
        {
            if (chip == null)
            {
                return 0;
            }

            //这个用来记录后续最上层的被消除棋子
            ICellChip nextChip = null;
            int score = 0;
            // The successor is found before RemoveChip, because after removal the chip is no
            // longer in the destroyable list to search from.
            nextChip = GetNextDestroyChip(chip);
            RemoveChip(chip);
            // RemoveChip cleared chip.Cell; it is set back to this cell so the neighbour damage
            // and OnDestroyed calls below see the chip's former cell.
            chip.Cell = this;

            // A destroyed color chip damages its neighbours: match-style for rainbow, normal,
            // cascade and bonus-spawn destroys, spread-style for rockets, kite and bomb, and only
            // when param.MatchDamage is set.
            if (chip.ChipType == EChipType.CT_Color)
            {
                if (param.MatchDamage && 
                    (param.DestroyType == eCellDestroyType.DestroyByRainbow || 
                    param.DestroyType == eCellDestroyType.DestroyByNormal ||
                    param.DestroyType == eCellDestroyType.MatchingCascade ||
                    param.DestroyType == eCellDestroyType.SpawnBonus ||
                    param.DestroyType == eCellDestroyType.DevoteToSpawnBonus)) //彩虹碰到色块摧毁色块周围1格内棋子
                {
                    score += chip.DestroyNeighbourCellsMatch(triggerList, originCell);
                }
                else if (param.MatchDamage && 
                    (param.DestroyType == eCellDestroyType.DestroyByHRocket ||
                    param.DestroyType == eCellDestroyType.DestroyByVRocket ||
                    param.DestroyType == eCellDestroyType.DestroyByKite ||
                    param.DestroyType == eCellDestroyType.DestroyByBomb)) //火箭炸弹风筝摧毁色块周围1格内棋子
                {
                    score += chip.DestroyNeighbourCellsSpread(triggerList, originCell);
                }
            }
            else if (chip.ChipType == EChipType.CT_Bonus &&
                chip.Data.bonus_type == EBonusType.Bonus_Rainbow &&
                param.DestroyType == eCellDestroyType.TriggerBonus)  //触发彩虹棋子 
            {
                score += chip.DestroyNeighbourCellsMatch(triggerList, originCell);
            }

            chip.OnDestroyed(param);
            // 消除最上层吸附物质的棋子后边的被摧毁棋子碎碎片
            if (nextChip != null)
            {
                //如果当前消除的棋子会受到障碍物的挡住,就不会触发后续的摧毁
                if (chip.CouldBlockDamageUnder)
                {
                    // The removed chip was a shield. If no chip before nextChip in destroy order
                    // still shields, the chips after nextChip are exposed one by one, up to and
                    // including the next shield.
                    bool block = false;
                    ICellChip preChip = GetPreviousDestroyChip(nextChip);
                    while (preChip != null)
                    {
                        if (preChip.CouldBlockDamageUnder)
                        {
                            block = true;
                            break;
                        }
                        preChip = GetPreviousDestroyChip(preChip);
                    }

                    if (!block)
                    {
                        ICellChip curChip = GetNextDestroyChip(nextChip);
                        while (curChip != null)
                        {
                            curChip.OnExposure();
                            if (curChip.CouldBlockDamageUnder)
                                break;
                            curChip = GetNextDestroyChip(curChip);
                        }
                    }
                }

                // Goes on to nextChip unless DestroyEndLayer (negative means no limit) matches
                // this chip's group, or the chip shields what lies under it. The shared param is
                // rewritten to a cascade type, so the caller sees the changed DestroyType
                // afterwards; DestroyProtect is ignored for this hit. Example: a non-shielding top
                // chip over a color chip with DestroyEndLayer -1 destroys both and adds both
                // scores.
                if (param.DestroyEndLayer < 0 || !SingletonBase<MatchGame.MatchEditor.UtilLayer>.GetInstance().IsMutex(chip.Data.group_index, (uint)param.DestroyEndLayer))
                {
                    if (!chip.CouldBlockDamageUnder)
                    {
                        if(param.DestroyType != eCellDestroyType.DestroyByKiteFly)
                        {
                            param.DestroyType = eCellDestroyType.MatchingCascade;
                        }
                        else
                        {
                            param.DestroyType = eCellDestroyType.MatchingCascadeKiteFly;
                        }

                        score += InnerDestroy(nextChip, param, triggerList, true);
                    }
                }
            }

            // Runs after every destroyed chip, including each step of a cascade.
            if(Collector != null)
            {
                Collector.Collect(this);
            }

            return score;
        }

        /// <summary>
        /// 锁定下落棋子
        /// </summary>
        /// <param name="frameCount">锁定的帧数</param>
        public void SetLockFrame(int frameCount)
        {
            // Writes the frame count into the JudgeFalling state object; the lock takes effect
            // when that state reads it.
            ICellStateAction state = GetState(eCellState.JudgeFalling);
            if (state == null)
            {
                return;
            }
            CellStateJudgeFalling judgeFalling = state as CellStateJudgeFalling;
            judgeFalling.FrameCount = frameCount;
        }

        /// <summary>
        /// Falling is locked while any source cell still holds a lock.
        /// </summary>
        public bool LockFalling { get { return _fallingLocks.Count > 0; } }

        public void LockFallingBy(ICell srcCell)
        {
            if (!_fallingLocks.Contains(srcCell))
            {
                _fallingLocks.Add(srcCell);
            }
        }

        public void UnLockFallingBy(ICell srcCell)
        {
            _fallingLocks.Remove(srcCell);
        }

        public bool HasFallingChips { get { return FallingProcess.HasChips; } }
        public ICellFallingProcess FallingProcess { get { return _fallingChips; } }
        public bool IsEnableFalling { get; set; }

        public bool IsPreparedFalling
        {
            // Needs a current state, so EnterState must have run. Ready means InFillEnd or Filled
            // and no falling lock.
            get { return (_currentStateAction.State == eCellState.InFillEnd || _currentStateAction.State == eCellState.Filled) && !LockFalling; }
        }

        /// <summary>
        /// Counts any of the three flags; IsUnReachableByBlock below leaves out
        /// UnReachableDirectly, so it ignores cells cut off only through their feeds.
        /// </summary>
        public bool IsUnReachable { get { return HasFlag((eCellFlag.UnReachable | eCellFlag.Block | eCellFlag.UnReachableDirectly)); } }

        public bool IsUnReachableByBlock { get { return HasFlag((eCellFlag.UnReachable | eCellFlag.Block)); } }

        public bool IsStable
        {
            get
            {
                eCellState state = State;
                // Filled, Swap, SpawnBonus and JudgeFalling count as stable; filling, waiting,
                // pause and both lock states do not.
                return (state == eCellState.Filled || state == eCellState.Swap || state == eCellState.SpawnBonus || state == eCellState.JudgeFalling);
            }
        }

        /// <summary>
        /// Always false for this class.
        /// </summary>
        public bool IsPreparedMatch { get { return false; } }

        /// <summary>
        /// Matching is locked while any source cell still holds a lock.
        /// </summary>
        public bool LockMatch { get { return _matchLocks.Count > 0; } }

        public void LockMatchBy(Cell srcCell)
        {
            if (!_matchLocks.Contains(srcCell))
            {
                _matchLocks.Add(srcCell);
            }
        }

        public void UnLockMatchBy(Cell srcCell)
        {
            _matchLocks.Remove(srcCell);
        }

        /// <summary>
        /// Compares only the first visible match chip of each cell. A Color_None chip never
        /// matches, not even another Color_None. Example: red vs red gives true, red vs blue or
        /// none vs none gives false.
        /// </summary>
        public static bool IsMatch(Cell cell1, Cell cell2)
        {
            if (cell1 == null || cell2 == null)
            {
                return false;
            }
            if (!cell1.HasMatchChips || !cell2.HasMatchChips)
            {
                return false;
            }
            return cell1.MatchChips[0].Color != EColor.Color_None && cell1.MatchChips[0].Color == cell2.MatchChips[0].Color;
        }

        #region swap
        /// <summary>
        /// 交换方向
        /// </summary>
        public int SwapDir { get; set; }

        /// <summary>
        /// //交换的优先级标记
        /// </summary>
        public int SwapPriority { get; set; }

        /// <summary>
        /// 因为是操作时锁定,下达命令锁定无效，所以必须设置为操作锁定
        /// </summary>
        public bool LockSwap { get { return _swapLocks.Count > 0; } }

        /// <summary>
        /// Adding the same source twice leaves one entry, so a single UnLockSwapBy releases it.
        /// </summary>
        public void LockSwapBy(ICell srcCell)
        {
            if (!_swapLocks.Contains(srcCell))
            {
                _swapLocks.Add(srcCell);
            }
        }

        //锁定交换
        public void UnLockSwapBy(ICell srcCell)
        {
            _swapLocks.Remove(srcCell);
        }

        /// <summary>
        /// Cell 是否可以交换
        /// </summary>
        public bool CouldBeSwap
        {
            // Unlike CouldBeSwapSource, this does not check the state; a swap chip and no move
            // blocker are enough.
            get
            {
                if (this._swapChips.First == null)//交换链表是空的，不可交换
                {
                    return false;
                }
                if (HasFlag(eCellFlag.BlockMove))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Cell 作为交换源是否可以交换
        /// </summary>
        public bool CouldBeSwapSource
        {
            get
            {
                if (this._swapChips.First == null)//交换链表是空的，不可交换
                {
                    return false;
                }
                if (HasFlag(eCellFlag.BlockMove))
                {
                    return false;
                }
                return (State == eCellState.Filled);
            }
        }

        /// <summary>
        /// Cell 作为交换目标是否可以交换
        /// </summary>
        public bool CouldBeSwapTarget
        {
            // An occupied target must be Filled. An empty one may be Wait or Pause, so a chip can
            // be swapped into a hole.
            get
            {
                if (HasFlag(eCellFlag.BlockMove))
                {
                    return false;
                }
                return ((_swapChips.First != null && State == eCellState.Filled) ||  //交换链表是非空的，并且State是可交换的
                    (_swapChips.First == null && (State == eCellState.Wait || State == eCellState.Pause))); //交换链表是空的，并且State是可交换的
            }
        }

        /// <summary>
        /// 交换两个棋子
        /// </summary>
        /// <param name="cell1">Cell1.</param>
        /// <param name="cell2">Cell2.</param>
        public static void Swap(ICell cell1, ICell cell2)
        {
            // Both arrays are taken before anything moves. Otherwise the second loop would find
            // cell1's chips already in cell2 and move them back. Each chip is removed before it is
            // added because AddChip ignores a chip that still has a cell.
            ICellChip[] swapChips1 = cell1.CouldSwapChips;
            ICellChip[] swapChips2 = cell2.CouldSwapChips;

            for (int i = 0; i < swapChips1.Length; i++)
            {
                cell1.RemoveChip(swapChips1[i]);
                cell2.AddChip(swapChips1[i]);
            }

            for (int i = 0; i < swapChips2.Length; i++)
            {
                cell2.RemoveChip(swapChips2[i]);
                cell1.AddChip(swapChips2[i]);
            }
        }

        public static void ForceSwap(ICell cell1, ICell cell2)
        {
            // Same two-step move as Swap, but it uses SwapChips, so BlockSwap does not stop it.
            ICellChip[] swapChips1 = cell1.SwapChips;
            ICellChip[] swapChips2 = cell2.SwapChips;

            for (int i = 0; i < swapChips1.Length; i++)
            {
                cell1.RemoveChip(swapChips1[i]);
                cell2.AddChip(swapChips1[i]);
            }

            for (int i = 0; i < swapChips2.Length; i++)
            {
                cell2.RemoveChip(swapChips2[i]);
                cell1.AddChip(swapChips2[i]);
            }
        }
        #endregion

        #region Internal Structures
        /// <summary>
        /// Linked list of chips with optional sorted insertion. Without a comparer it is a plain
        /// append list.
        /// </summary>
        public class CellGroupChips
        {
            private LinkedList<ICellChip> _lst;
            private readonly HandleCompare _compareHandle;

            public CellGroupChips(HandleCompare compareHandle)
            {
                _lst = new LinkedList<ICellChip>();
                _compareHandle = compareHandle;
            }

            public bool HasChips { get { return _lst.First != null; } }
            public ICellChip[] Chips { get { return _lst.ToArray(); } }
            public ICellChip First { get { return (_lst.First != null) ? _lst.First.Value : null; } }
            public LinkedListNode<ICellChip> FirstNode { get { return _lst.First; } }
            public LinkedListNode<ICellChip> LastNode { get { return _lst.Last; } }
            public int Count { get { return _lst.Count; } }

            /// <summary>
            /// Inserts before the first node that compares greater than chip, so equal keys keep
            /// arrival order. Example: destroy priorities [1,3,3,5] plus a new 3 gives
            /// [1,3,3,3new,5], and a new 6 goes last.
            /// </summary>
            public LinkedListNode<ICellChip> Add(ICellChip chip)
            {
                if (_compareHandle == null || _lst.First == null)
                {
                    return _lst.AddLast(chip);
                }
                LinkedListNode<ICellChip> node = _lst.First;
                while (node != null)
                {
                    if (_compareHandle.Invoke(node.Value, chip) > 0)
                    {
                        return _lst.AddBefore(node, chip);
                    }
                    node = node.Next;
                }
                if (node == null)
                {
                    return _lst.AddLast(chip);
                }
                return null;
            }

            /// <summary>
            /// LinkedList.Remove by value removes the first occurrence only, after a linear search.
            /// </summary>
            public void Remove(ICellChip chip)
            {
                _lst.Remove(chip);
            }

            /// <summary>
            /// Stores the list node on the chip so that RemoveNode can unlink it without a search.
            /// </summary>
            public void AddNode(ICellChip chip)
            {
                LinkedListNode<ICellChip> node = Add(chip);
                chip.Node = node;
            }

            public void RemoveNode(ICellChip chip)
            {
                // chip.Node must be a node of this list; .NET LinkedList throws for a null node or
                // a node from another list.
                _lst.Remove(chip.Node);
                chip.Node = null;
            }

            public delegate int HandleCompare(ICellChip lhs, ICellChip rhs);
        }

        /// <summary>
        /// Falling chips of the cell plus the motion state of its current fall. Falling processes
        /// form a chain through PreFalling and NextFalling.
        /// </summary>
        public class CellFallingChips : CellGroupChips, ICellFallingProcess, IMoveProgress
        {
            private ICellFallingParam _param;

            public CellFallingChips()
                : base(null)
            {
                _param = null;
            }

            public ICellFallingParam Param { get { return _param; } set { _param = value; } }

            #region Impl ICellFallingProcess,IMoveProgress
            public int Speed { get; set; }
            public int LastSpeed { get; set; }
            public int LastAcceleration { get; set; }
            public ICellFallingProcess PreFalling { get; set; }
            public ICellFallingProcess NextFalling { get; set; }

            public int FallingDist { get; set; }
            public int FallingOverDist { get; set; }
            public float CompletedPercent { get; set; }
            public bool IsCompleted { get; set; }

            /// <summary>
            /// Unlinks this process from both neighbours and clears their back links, so neither
            /// still points here. LastSpeed, FallingDist, CompletedPercent and IsCompleted are left
            /// as they are.
            /// </summary>
            public void ResetFallingState()
            {
                Speed = 0;
                FallingOverDist = 0;
                Param = null;
                if (PreFalling != null)
                {
                    PreFalling.NextFalling = null;
                    PreFalling = null;
                }
                if (NextFalling != null)
                {
                    NextFalling.PreFalling = null;
                    NextFalling = null;
                }
            }

            /// <summary>
            /// Takes over a fall from another process: copies its param, speed and overshoot
            /// distance, marks this one not completed and links falling to this.
            /// </summary>
            public void FallingFrom(ICellFallingProcess falling, bool diagonal)
            {
                IsCompleted = false;
                Param = falling.Param;
                Speed = falling.Speed;
                FallingOverDist = falling.FallingOverDist;
                falling.NextFalling = this;
                PreFalling = falling;
            }

            #endregion Impl ICellFallingProcess interface
        }
        #endregion Internal Structures
    }
}
