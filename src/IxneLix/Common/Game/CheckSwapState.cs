/*
 * Decides what a submitted selection does: it is either a tap on one cell, a swap the board
 * accepts, or a swap that fails. For an accepted swap it stores the board's match results and swap
 * type on the state machine and locks every cell involved. It then calls EnterNextState, which
 * picks the successor from those values, and clears the values afterwards so the next turn starts
 * plain.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class CheckSwapState : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public CheckSwapState(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.CheckSwap; }
        }

        public bool CanEnter()
        {
            // This is the exact opposite of CheckUseBooster's check, so a pending booster never
            // reaches swap checking.
            return !_stateMachine.UseBooster;
        }

        public void Enter()
        {
            List<MatchResult> matchResultList;
            eSwapType swapType;
            bool isSwapBlocked;

            // Selecting the same position twice counts as a double click. Only SwapType is set
            // here; IsSwapBlocked is still false from the last reset, so SwapSuccess is the
            // successor that accepts.
            if (_stateMachine.SelectedPos1 == _stateMachine.SelectedPos2)
            {
                _stateMachine.SwapType = eSwapType.Bonus_DoubleClick;
                Cell cell1 = _chessBoard.GetCell(_stateMachine.SelectedPos1, true);
                if (cell1 != null)
                {
                    // The tapped cell locks itself against falling and swapping and gets the
                    // forbid-operation flag while the double click is handled.
                    cell1.LockFallingBy(cell1);
                    cell1.LockSwapBy(cell1);
                    cell1.SetFlag(eCellFlag.DoubleClick_ForbidOperation);
                }
                _stateMachine.EnterNextState();
                // SwapType is reset only after EnterNextState returns, because SwapSuccess reads
                // it during that call.
                _stateMachine.SwapType = eSwapType.Normal_Normal;
                _chessBoard.ResetSequenceMatchTimes();
                SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.UseSteps(0);
            }
            else if (_chessBoard.CheckSwapResult(_stateMachine.SelectedPos1, _stateMachine.SelectedPos2, out matchResultList, out swapType, out isSwapBlocked))
            {
                _stateMachine.SwapMatchResultList = matchResultList;
                _stateMachine.SwapType = swapType;
                _stateMachine.IsSwapBlocked = isSwapBlocked;

                //锁住参与交换匹配的所有棋子,避免相连棋子在交换动画期间掉落
                for (int index = 0; index < matchResultList.Count; index++)
                {
                    MatchResult result = matchResultList[index];
                    for (int cellIndex = 0; cellIndex < result.CellPoss.Length; cellIndex++)
                    {
                        Cell cell = _chessBoard.GetCell(result.CellPoss[cellIndex], true);
                        if (cell != null)
                        {
                            cell.LockFallingBy(cell);
                            cell.LockSwapBy(cell);
                            cell.SetFlag(eCellFlag.DoubleClick_ForbidOperation);
                        }
                    }
                }

                // A special swap also locks both swapped cells, which may not appear in any match
                // result.
                if (swapType != eSwapType.Normal_Normal)
                {
                    Cell cell1 = _chessBoard.GetCell(_stateMachine.SelectedPos1, true);
                    if (cell1 != null)
                    {
                        cell1.LockFallingBy(cell1);
                        cell1.LockSwapBy(cell1);
                        cell1.SetFlag(eCellFlag.DoubleClick_ForbidOperation);
                    }
                    Cell cell2 = _chessBoard.GetCell(_stateMachine.SelectedPos2, true);
                    if (cell2 != null)
                    {
                        cell2.LockFallingBy(cell2);
                        cell2.LockSwapBy(cell2);
                        cell2.SetFlag(eCellFlag.DoubleClick_ForbidOperation);
                    }
                }

                // The successor reads the three fields set above, so they are cleared only after
                // this call returns.
                _stateMachine.EnterNextState();
                _stateMachine.SwapMatchResultList = null;
                _stateMachine.SwapType = eSwapType.Normal_Normal;
                _stateMachine.IsSwapBlocked = false;
                _chessBoard.ResetSequenceMatchTimes();
                SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.UseSteps(0);
            }
            else
            {
                // A failed check still passes on its blocked flag so that SwapFail can play the
                // blocked animation. With no results and a plain type, SwapFail is the only
                // successor that accepts.
                _stateMachine.IsSwapBlocked = isSwapBlocked;
                _stateMachine.EnterNextState();
                _stateMachine.IsSwapBlocked = false;
            }
        }

        public void Exit()
        {
        }

        public void Update()
        {
        }
    }
}
