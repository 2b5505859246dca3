/*
 * Finds the swap hint the display shows after the board has been idle: the cells a tutorial has set as candidates,
 * else the first swap on the board that makes a match. The hint is off until the level start has finished (Enable).
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class SwapTips
    {
        /// <summary>A hint: the cell to move, the cell it swaps with and the cells it then matches with.</summary>
        public class Result : SwapResult
        {
        }

        private readonly PBSwapTips _config;
        private readonly string _levelId;
        private Result _candidate;

        public SwapTips(PBSwapTips config, string levelId)
        {
            _config = config;
            _levelId = levelId;
        }

        public bool Enable { get; set; }

        public void SetCandidateCells(ICell swapCell, ICell targetCell, List<ICell> matchCells)
        {
            _candidate = new Result { OriginCell = swapCell, SwapTargetCell = targetCell };
            if (matchCells != null)
            {
                _candidate.RotCells.AddRange(matchCells);
            }
        }

        public void ClearCandidateCells()
        {
            _candidate = null;
        }

        /// <summary>The hint, or null when there is none; a found swap matches at least <paramref name="minMatchCells"/> cells besides the moved chip.</summary>
        public Result GetSwapTipsResult(int minMatchCells)
        {
            if (_candidate != null)
            {
                return _candidate;
            }
            if (!Enable)
            {
                return null;
            }
            ChessBoard chessBoard = LevelController.Inst.Level.ChessBoard;
            foreach (Cell cell in chessBoard.Cells)
            {
                if (!CouldSwap(cell))
                {
                    continue;
                }
                foreach (Position to in cell.Pos.Neighbors)
                {
                    Cell target = chessBoard.GetCell(to);
                    if (target == null || !CouldSwap(target))
                    {
                        continue;
                    }
                    MatchResult match = chessBoard.GetSwapMatchResult(cell.Pos, to);
                    if (match == null || match.CellPoss.Length - 1 < minMatchCells)
                    {
                        continue;
                    }
                    Result result = new Result { OriginCell = cell, SwapTargetCell = target };
                    foreach (Position pos in match.CellPoss)
                    {
                        if (pos != to)
                        {
                            result.RotCells.Add(chessBoard.GetCell(pos));
                        }
                    }
                    return result;
                }
            }
            return null;
        }

        private static bool CouldSwap(Cell cell)
        {
            return cell.CouldBeSwapSource && !cell.HasFlag(eCellFlag.BlockSwap);
        }
    }
}
