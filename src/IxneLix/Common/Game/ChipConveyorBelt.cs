/*
 * Conveyor belt piece built on a chip path. Only the piece with Index 0 subscribes to level
 * events. A successful swap sets a flag, and the next obstacle check moves every non-belt chip one
 * step along the path and locks the path cells. It then raises begin-move, and after
 * ConveyorBeltMoveFrame frames it unlocks the cells and raises end-move. SetupChipPath also links
 * the path to another belt when its last cell names a translate position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    //传送带
    public class ChipConveyorBelt : ChipPathBase
    {
        private bool _needConveyor;

        public ChipConveyorBelt(PBChip data, int grade, PBGroupInfo groupInfo) : base(data, grade, groupInfo)
        {
            // Only the Index 0 piece listens, so the other pieces never run the move themselves.
            if (Index == 0)
            {
                SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnCheckObstaclesEnter += OnCheckObstaclesEnter;
                SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnSwapSuccess += OnSwapSuccess;
            }
        }

        public override bool SetupChipPath()
        {
            if (base.SetupChipPath() == false)
            {
                return false;
            }

            //peace to other peace
            Cell c = Path[Path.Count - 1].Cell as Cell;
            // The belt found at that runtime position is linked to this path through LinkTwoPath.
            // A missing cell or a missing belt chip leaves the path unlinked.
            if (c.Data.BeltTranslatePos != null)
            {
                ChessBoard board = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
                Cell dest = board.GetCell(board.RuntimePos(c.Data.BeltTranslatePos));
                if (dest != null)
                {
                    ChipConveyorBelt other = dest.GetChip(EChipType.CT_ConveyorBelt) as ChipConveyorBelt;
                    if (other != null)
                    {
                        LinkTwoPath(other);
                    }
                }
            }

            return true;
        }

        private void OnSwapSuccess()
        {
            _needConveyor = true;
        }

        private void OnCheckObstaclesEnter()
        {
            if (_needConveyor == false)
            {
                return;
            }

            // The flag is cleared before any work, so one swap gives one move, even when the path
            // is empty.
            _needConveyor = false;

            if (Path == null || Path.Count == 0)
                return;
            var mvChips = new List<List<ICellChip>>(Path.Count);
            for (var i = 0; i < Path.Count; ++i)
            {
                var cell = Path[i].Cell as Cell;
                var lst = new List<ICellChip>();
                // Next is read before RemoveChip so the walk can continue after the current chip
                // is taken off.
                for (var node = cell.FirstChipNode; node != null;)
                {
                    var nn = node.Next;
                    if (node.Value.ChipType != EChipType.CT_ConveyorBelt)
                    {
                        cell.RemoveChip(node.Value);
                        lst.Add(node.Value);
                    }

                    node = nn;
                }

                mvChips.Add(lst);
                // All chips are lifted off every path cell before any are placed, so a chip moved
                // into the next cell is not picked up again. The belt's own cell locks each path
                // cell against falling, swapping and matching.
                cell.LockFallingBy(Cell as Cell);
                cell.LockSwapBy(Cell as Cell);
                cell.LockMatchBy(Cell as Cell);
            }

            List<ICell> fromCells = new List<ICell>();
            List<ICell> toCells = new List<ICell>();
            for (int i = 0; i < Path.Count; ++i)
            {
                var lstChip = mvChips[i];
                // Chips from Path[i] go to Path[i].Next. In a three-cell path, cell 0's chips go
                // to cell 1, cell 1's to cell 2, and cell 2's to whatever its Next points at.
                var cell = Path[i].Next.Cell;
                var previousCell = Path[i].Cell;
                for (var j = 0; j < lstChip.Count; ++j)
                {
                    cell.AddChip(lstChip[j]);
                }

                fromCells.Add(previousCell);
                toCells.Add(cell);
            }

            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellConveyorBeltBeginMove(fromCells, toCells, mvChips,
                FrameSchedule.Inst.FrameCount, Match3Config.ConveyorBeltMoveFrame);

            // The locks are released only after the move length, by the same owning cell that set
            // them, and only then is end-move raised.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                for (var i = 0; i < Path.Count; ++i)
                {
                    Cell cell = Path[i].Cell as Cell;
                    cell.UnLockFallingBy(Cell as Cell);
                    cell.UnLockSwapBy(Cell as Cell);
                    cell.UnLockMatchBy(Cell as Cell);
                }

                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellConveyorBeltEndMove(fromCells, toCells);
            }, Match3Config.ConveyorBeltMoveFrame);
        }
    }
}
