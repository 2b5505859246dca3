/*
 * Checks whether the board can still be played and moves chips when it cannot. Enter builds a grid
 * of cell positions relative to the board's ActiveRect, then hands the swappable chips and the
 * matchable chip ids to the level's Reshuffle. A result of 1 moves each relocated cell's swap
 * chips to their new cells and raises the reshuffle event. A result of -1 marks the state
 * machine's reshuffle as failed, which admits GameFailState. CanEnter holds the state back while
 * the board still has bonuses waiting to trigger. Update moves on every frame while enterNextState
 * is set.
 */
using IxneLix.Common.Game.Display;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class ReshuffleState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        /// <summary>
        /// Public switch: while it is false, Update holds the machine in this state.
        /// </summary>
        public bool enterNextState = true;
        /// <summary>
        /// Static and shared by every instance. When it is set, the reshuffle runs without the
        /// check that CheckAndReshuffle performs.
        /// </summary>
        public static bool ForceReshuffle = false;
        private GameStateMachine _stateMachine;

        public ReshuffleState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        #region IState成员
        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.Reshuffle; }
        }

        public bool CanEnter()
        {
            return !_chessBoard.CheckHasTriggerBonus();
        }

        public void Enter()
        {
            if (GeneralInput.Inst != null) GeneralInput.Inst.Enable = false;

            RectInt r = _chessBoard.ActiveRect;
            // Indexed by position relative to ActiveRect: with xMin 2, board column 5 becomes
            // index 3. Cells with no matchable chip keep 0.
            int[,] matchStatus = new int[r.width, r.height];
            List<Reshuffle.Cell> cellList = new List<Reshuffle.Cell>(matchStatus.Length);

            foreach (Vector2Int i in r.allPositionsWithin)
            {
                var cell = _chessBoard.GetCell(i.x, i.y);
                if (cell == null)
                    continue;
                if (!cell.HasSwapChip) continue;

                int x0 = i.x - r.xMin;
                int y0 = i.y - r.yMin;

                // Only swappable, unblocked cells with a chip that can be reshuffled go into the
                // list. Whether each one may actually move is passed on as a separate flag.
                if (cell.CouldBeSwap && !cell.HasFlag(eCellFlag.BlockSwap) && cell.HasReshulffleChip)
                {
                    int chipId = (int)cell.SwapChip.ChipId;
                    bool hasMatchChip = cell.HasMatchChip;
                    bool couldReshulffle = cell.HasFlag(eCellFlag.NoReshuffe) == false &&
                                          cell.FirstChip.CouldReshulffle;
                    cellList.Add(new Reshuffle.Cell(x0, y0, chipId,
                        true, hasMatchChip, couldReshulffle));
                }

                // The first match chip's id is written only when no chip blocks matching, so
                // blocked cells read as empty to the checker.
                if (cell.HasMatchChip && !cell.HasBlockMatchChips)
                {
                    int matchChipId = (int)cell.MatchChips[0].ChipId;
                    matchStatus[x0, y0] = matchChipId;
                }
            }

            Reshuffle r1 = SingletonDestroyOnLoad<LevelController>.Inst.Level.Reshuffle;
            int reshuffleRsult = ForceReshuffle ? r1.DoReshuffle(cellList, matchStatus) : r1.CheckAndReshuffle(cellList, matchStatus);

            if (reshuffleRsult == 1)
            {
                Dictionary<Cell, ICellChip[]> newSwapPosForCell =
                    new Dictionary<Cell, ICellChip[]>();
                foreach (var rc in cellList)
                {
                    // Only entries marked dirty have moved. Their old and new positions are turned
                    // back into board coordinates by adding the rect's origin.
                    if (rc.isDirty == false) continue;
                    int initX = rc.initX + r.xMin;
                    int initY = rc.initY + r.yMin;
                    int newX = rc.x + r.xMin;
                    int newY = rc.y + r.yMin;

                    Cell srcCell = _chessBoard.GetCell(initX, initY);
                    Cell newCell = _chessBoard.GetCell(newX, newY);

                    ICellChip[] chips = srcCell.SwapChips;
                    // Every moved chip is removed from its source cell before any chip is added to
                    // a new cell. Otherwise a cell that is both a target and a source would hand
                    // on chips it had just received. Dictionary.Add throws if two entries name the
                    // same target cell.
                    newSwapPosForCell.Add(newCell, chips);
                    for (int i=0; i<chips.Length; i++)
                    {
                        srcCell.RemoveChip(chips[i]);
                    }
                }
               
                foreach (var entry in newSwapPosForCell)
                {
                    Cell cell = entry.Key;
                    ICellChip[] chips = entry.Value;

                    for (int i = 0; i < chips.Length; i++)
                    {
                        cell.AddChip(chips[i]);
                        cell.EnterState(eCellState.Filled);
                    }
                }

                Cell[] cells = new Cell[newSwapPosForCell.Count];
                newSwapPosForCell.Keys.CopyTo(cells, 0);
                // The event gets the cells that received chips, along with the match grid used for
                // the check.
                SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseReshuffle(this, cells, matchStatus);
            }
            else if (reshuffleRsult == -1)
            {
                // Any other result leaves the board as it is and does not change IsReshuffleFail.
                _stateMachine.IsReshuffleFail = true;
            }
        }

        public void Exit()
        {
            
        }

        public void Update()
        {
            if(enterNextState == true)
            {
                _stateMachine.EnterNextState();
            }
        }
        #endregion
    }
}
