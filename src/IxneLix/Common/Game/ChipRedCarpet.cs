/*
 * Moves a red carpet chip along a chain of red carpet path chips. While the queue is shorter than
 * the number of swaps and successful boosters since the last move, each damage queues the next
 * path cell. OnCheckObstaclesEnter then replays the queue as delayed hops 25 frames apart. Each
 * hop locks its target, moves the carpet, and hits the chip it lands on. When a hop finds no
 * further path cell, the path chips walked, the end marker and the carpet itself are all hit.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using System.Linq;

namespace IxneLix.Common.Game
{
    public class ChipRedCarpet : ChipBase
    {
        /// <summary>
        /// Counts swaps and successful boosters. It caps how many moves damage can queue and is
        /// reset only by a move pass that had queued cells.
        /// </summary>
        private int turnCounter = 0;
        /// <summary>
        /// Each queued hop captures this as the position the carpet moves from. After the loop it
        /// holds the last target's position.
        /// </summary>
        private Position curCellPos = new Position(-1, -1);
        /// <summary>
        /// Cells queued by OnDamage in path order. It is a linked list so OnDamage can read its
        /// last two entries to extend the path.
        /// </summary>
        private LinkedList<ICell> nextCells = new LinkedList<ICell>();
        /// <summary>
        /// Copy of the queue taken at the start of each move pass; it survives the clearing of
        /// nextCells.
        /// </summary>
        public List<ICell> NextCells = new List<ICell>();
        /// <summary>
        /// Cells the carpet has stood on or been sent to, starting with its first cell. On arrival,
        /// every path chip on these cells is destroyed.
        /// </summary>
        private List<ICell> path = new List<ICell>();
        public List<ICell> Path { get { return path; } }
        public ChipRedCarpet(PBChip data, int grade) : base(data, grade)
        {
            LevelLogicDelegate.Inst.OnCheckObstaclesEnter += OnCheckObstaclesEnter;
            LevelLogicDelegate.Inst.OnSwapSuccess += OnSwapSuccess;
            CellLogicDelegate.Inst.OnCellUseBooster += OnCellUseBooster;
            // Turns on the base class's step-based damage protection for the carpet.
            _useStepDamageProtect = true;
        }

        private void OnCellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess)
        {
            // Only a successful booster counts as a turn.
            if (isSuccess)
            {
                turnCounter++;
            }
        }

        private void OnSwapSuccess()
        {
            turnCounter++;
        }

        private void OnCheckObstaclesEnter()
        {
            ICell lastCell = Cell;
            if (path.Count == 0)
            {
                path.Add(Cell);
            }
            // With nothing queued the pass ends here, and turnCounter keeps accumulating.
            if (nextCells.Count == 0)
            {
                return;
            }
            NextCells.Clear();
            NextCells.AddRange(nextCells);
            bool isArrive = false;
            int index = 0;
            // Stops at the first null or blocked cell. Cells queued after it are dropped when the
            // queue is cleared below.
            foreach (ICell item in nextCells)
            {
                if (item == null)
                {
                    break;
                }
                if (!CanMove(item))
                {
                    break;
                }
                // The target stays locked against falling and swapping until its delayed hop
                // unlocks it.
                item.LockFallingBy(item);
                item.LockSwapBy(item);
                path.Add(item);
                // Hop n runs 12 + 25n frames after this pass; for example, the third hop (n = 2)
                // runs after 62 frames. The destroy value passed to the landing chip is 25 * (n +
                // 1).
                int stepIndex = index;
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, (object arg) =>
                {
                    // The arguments are the cell moved from, the cell moved to, and the position
                    // used as the previous cell when checking whether the path continues.
                    object[] arglist = (object[])arg;
                    ICell curItem = arglist[0] as ICell;
                    ICell nextItem = arglist[1] as ICell;
                    Position carpetHeadPos = (Position)arglist[2];
                    curItem.RemoveChip(this);
                    // The vacated cell goes to Filled if other default-layer chips remain,
                    // otherwise to Wait.
                    if (curItem.HasDefaultLayerChips)
                    {
                        curItem.EnterState(eCellState.Filled);
                    }
                    else
                    {
                        curItem.EnterState(eCellState.Wait);
                    }
                    if(nextItem.FirstDestroyableChip != null)
                        nextItem.FirstDestroyableChip.Destroy(new CellDestroyParam(eCellDestroyType.Other, 25 * (stepIndex + 1), group: (int)Data.group_index), null, null);
                    nextItem.AddChip(this);
                    nextItem.EnterState(eCellState.Filled);
                    nextItem.UnLockFallingBy(nextItem);
                    nextItem.UnLockSwapBy(nextItem);
                    // No further path cell means the carpet has arrived. It destroys the path
                    // chips on the walked cells, then the end marker, then sends the carpet a
                    // Collect hit through base.OnDamage, which bypasses this class's turn-limited
                    // override.
                    if (GetNextCell(nextItem.Pos, carpetHeadPos) == null)
                    {
                        foreach (ICell cell in path)
                        {
                            ICellChip carpet = GetCarpet(cell.Pos);
                            if (carpet != null)
                            {
                                carpet.Destroy(new CellDestroyParam(eCellDestroyType.Other, 10 * (1 + stepIndex), group: (int)carpet.Data.group_index), null, null);
                            }
                        }
                        ICellChip carpetEnd = nextItem.GetChip(EChipType.CT_RedCarpetEnd);
                        if(carpetEnd != null)
                        {
                            carpetEnd.Destroy(new CellDestroyParam(eCellDestroyType.Other, 10 * (1 + stepIndex), group: (int)carpetEnd.Data.group_index), null, null);
                        }
                        base.OnDamage(new CellDestroyParam(eCellDestroyType.Collect, 10 * (1 + stepIndex), group: (int)Data.group_index, chipDestroyProtect: true), null, null);
                        isArrive = true;
                    }
                }, 12 + 25 * index, new object[] { lastCell, item, curCellPos });
                index++;
                lastCell = item;
                // The next hop starts from this cell.
                curCellPos = lastCell.Pos;
            }
            if (nextCells.Count > 0)
            {
                // Cell is still the starting cell here, because the hops are delayed.
                CellLogicDelegate.Inst.RaiseCellChipMinusGrade(Cell, this, new CellDestroyParam(eCellDestroyType.Other, 10));
            }
            // Resetting both the counter and the queue means queued moves never carry over to the
            // next pass.
            turnCounter = 0;
            nextCells.Clear();
        }

        /// <summary>
        /// Queues one path cell per hit while the queue is shorter than turnCounter. With
        /// turnCounter 2, two hits queue cells and a third does nothing. The path continues from
        /// the last queued cell, with the one before it (or curCellPos) as the cell not to step
        /// back into. This method always scores 0.
        /// </summary>
        protected override int OnDamage(ICellDestroyParam param, BonusTriggerList triggerList = null, ICell fromCell = null)
        {
            if (nextCells.Count + 1 > turnCounter)
            {
                return 0;
            }
            Position curCellPos = nextCells.Count == 0 ? Cell.Pos : nextCells.Last.Value.Pos;
            Position preCellPos = nextCells.Count < 2 ? this.curCellPos : nextCells.Last.Previous.Value.Pos;
            ICell nextCell = GetNextCell(curCellPos, preCellPos);
            if (nextCell != null)
            {
                nextCells.AddLast(nextCell);
                CellLogicDelegate.Inst.RaiseRedCarpetDamage(this);
            }
            return 0;
        }

        public static ICell GetNextCell(Position cellPos, Position preCellPos)
        {
            ICellChip nextCarpet = GetNextCarpet(cellPos, preCellPos);
            if(nextCarpet != null)
            {
                return nextCarpet.Cell;
            }
            return null;
        }

        /// <summary>
        /// A portal on the current cell takes priority: its destination's path chip is taken when
        /// the current cell has none, or when it is the next index of the same group. Otherwise
        /// neighbours are checked up, right, down, left, skipping preCellPos. With no path chip
        /// underfoot, the first neighbouring path chip is taken; otherwise only index + 1 in the
        /// same group qualifies, so index 3 of group 1 continues to index 4 of group 1.
        /// </summary>
        private static ICellChip GetNextCarpet(Position cellPos, Position preCellPos)
        {
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            Cell curCell = board.GetCell(cellPos, false);
            ChipRedCarpetPath curCarpet = GetCarpet(cellPos) as ChipRedCarpetPath;
            if (curCell.Portal != null)
            {
                ChipRedCarpetPath tranCarpet = GetCarpet(curCell.Portal.DestPos) as ChipRedCarpetPath;
                if (tranCarpet != null && (curCarpet == null || (tranCarpet.GroupInfo.group == curCarpet.GroupInfo.group && tranCarpet.GroupInfo.index - curCarpet.GroupInfo.index == 1)))
                {
                    return tranCarpet;
                }
            }
            Position[] neigbors = new Position[] { cellPos.Up, cellPos.Right, cellPos.Down, cellPos.Left };
            foreach (var item in neigbors)
            {
                if(item == preCellPos)
                {
                    continue;
                }
                ChipRedCarpetPath tmpCarpet = GetCarpet(item) as ChipRedCarpetPath;
                if (tmpCarpet == null)
                {
                    continue;
                }
                if (curCarpet == null)
                {
                    return tmpCarpet;
                }
                if (tmpCarpet.GroupInfo.group == curCarpet.GroupInfo.group && tmpCarpet.GroupInfo.index - curCarpet.GroupInfo.index == 1)
                {
                    return tmpCarpet;
                }
            }
            return null;
        }

        private static ICellChip GetCarpet(Position cellPos)
        {
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            Cell curCell = board.GetCell(cellPos, false);
            // Off-board positions give null.
            if (curCell == null)
            {
                return null;
            }
            return curCell.GetChip(EChipType.CT_RedCarpetPath);
        }

        /// <summary>
        /// Destroys the path chip at cellPos, then each following one found by GetNextCarpet. It
        /// passes the current position as the previous one so the walk keeps moving forward.
        /// </summary>
        private void RecursiveCarpet(Position cellPos, Position preCellPos)
        {
            ICellChip curCarpet = GetCarpet(cellPos);
            if (curCarpet == null)
            {
                return;
            }
            curCarpet.Destroy(new CellDestroyParam(eCellDestroyType.Other, 0));
            ICellChip tmpCarpet = GetNextCarpet(cellPos, preCellPos);
            if (tmpCarpet == null)
            {
                return;
            }
            RecursiveCarpet(tmpCarpet.Cell.Pos, cellPos);
        }

        public bool CanMove(ICell nextCell)
        {
            EChipType causeChip;
            return CanMove(nextCell, out causeChip);
        }

        public static bool CanMove(ICell nextCell, out EChipType causeChip)
        {
            causeChip = EChipType.CT_None;
            // A BlockMove flag blocks the cell unless it also holds the carpet end.
            if (nextCell.HasFlag(eCellFlag.BlockMove) && !nextCell.HasChipType(EChipType.CT_RedCarpetEnd))
            {
                return false;
            }
            // A Bonus, Recycle, Collection or Block chip anywhere in the cell's chip list blocks
            // the move, and causeChip names the first one found. causeChip stays CT_None for a
            // flag block or a free cell.
            for (var node = nextCell.FirstChipNode; node != null; node = node.Next)
            {
                if(node.Value.ChipType == EChipType.CT_Bonus)
                {
                    causeChip = EChipType.CT_Bonus;
                    return false;
                }
                if(node.Value.ChipType == EChipType.CT_Recycle)
                {
                    causeChip = EChipType.CT_Recycle;
                    return false;
                }
                if (node.Value.ChipType == EChipType.CT_Collection)
                {
                    causeChip = EChipType.CT_Collection;
                    return false;
                }
                if (node.Value.ChipType == EChipType.CT_Block)
                {
                    causeChip = EChipType.CT_Block;
                    return false;
                }
            }
            return true;
        }
    }
}
