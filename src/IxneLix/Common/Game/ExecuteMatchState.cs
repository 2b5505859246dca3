/*
 * Carries out the matches and bonus swaps that FSMManager has queued up, and plays the sounds for
 * automatic chain matches. If the last swap involved a bonus, the bonus is triggered first, either
 * at one position or as a combination of both swap positions. The pending lists of automatic
 * matches and swap matches are then handed to the board. A counter kept across entries picks the
 * sound for each automatic match and goes back to zero after a bonus swap or a swap match. At the
 * end the shared match data is cleared and control moves to the next state.
 */
using IxneLix.Match3;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 执行消除状态
    /// </summary>
    public class ExecuteMatchState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        /// <summary>
        /// Chain sounds in rising order. The entry is chosen by _comboAutoMatchCount modulo the
        /// array length.
        /// </summary>
        private static string[] _matchSoundList =
        {
            "level_automatic_match_one",
            "level_automatic_match_two",
            "level_automatic_match_three"
        };

        /// <summary>
        /// Counts automatic matches since the last reset. It lives as long as the state object, so
        /// it carries over from one entry to the next.
        /// </summary>
        private int _comboAutoMatchCount;

        public ExecuteMatchState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;

            _comboAutoMatchCount = 0;
        }
        #region IState成员

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.ExecuteMatch; }
        }

        /// <summary>
        /// Unlocks falling and swapping and drops BlockSwap on every cell in each match result, so
        /// that the matched cells can be destroyed and refilled. Match locks are not touched here.
        /// </summary>
        private void StopSwapStateForCells(List<MatchResult> matchResultList)
        {
            for (int i = 0; i < matchResultList.Count; i++)
            {
                MatchResult matchResult = matchResultList[i];
                for (int j = 0; j < matchResult.CellPoss.Length; j++)
                {
                    Cell cell = _chessBoard.GetCell(matchResult.CellPoss[j]);
                    cell.UnLockFallingBy(cell);
                    cell.UnLockSwapBy(cell);
                    cell.RemoveFlag(eCellFlag.BlockSwap);
                }
            }
        }

        public void Enter()
        {
            // Any swap type other than Normal_Normal means a bonus took part in the swap, and this
            // also begins a new combo count.
            if (SingletonDestroyOnLoad<FSMManager>.Inst.SwapType != eSwapType.Normal_Normal)
            {
                _comboAutoMatchCount = 0;
                // Equal positions mean a single-position request, so only the bonus at that cell
                // is triggered.
                if (SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1 == SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos2)
                {
                    Cell cell = _chessBoard.GetCell(SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1);
                    if (cell != null)
                    {
                        cell.UnLockFallingBy(cell);
                        cell.UnLockSwapBy(cell);
                        cell.RemoveFlag(eCellFlag.BlockSwap);
                    }
                    _chessBoard.TriggerBonus(SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1);
                }
                else
                {
                    Cell cell1 = _chessBoard.GetCell(SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1);
                    if (cell1 != null)
                    {
                        cell1.UnLockFallingBy(cell1);
                        cell1.UnLockSwapBy(cell1);
                        cell1.RemoveFlag(eCellFlag.BlockSwap);
                    }
                    Cell cell2 = _chessBoard.GetCell(SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos2);
                    if (cell2 != null)
                    {
                        cell2.UnLockFallingBy(cell2);
                        cell2.UnLockSwapBy(cell2);
                        cell2.RemoveFlag(eCellFlag.BlockSwap);
                    }

                    // Two different positions: both cells are unlocked first, then the board
                    // triggers the combination for this swap type.
                    _chessBoard.TriggerBonus(SingletonDestroyOnLoad<FSMManager>.Inst.SwapType, SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1, SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos2); ;
                }
            }

            if (SingletonDestroyOnLoad<FSMManager>.Inst.MatchResultList.Count > 0)
            {
                StopSwapStateForCells(SingletonDestroyOnLoad<FSMManager>.Inst.MatchResultList);
                _chessBoard.ExecuteMatchResultList(SingletonDestroyOnLoad<FSMManager>.Inst.MatchResultList);
                // The counter is raised before the sound is picked. After a reset the first
                // automatic match plays index 1. Counts 1, 2, 3, 4 pick indexes 1, 2, 0, 1.
                _comboAutoMatchCount++;

                LuaFramework.Util.PlayEffSound(_matchSoundList[_comboAutoMatchCount % _matchSoundList.Length]);
            }
            if (SingletonDestroyOnLoad<FSMManager>.Inst.SwapMatchResultList.Count > 0)
            {
                StopSwapStateForCells(SingletonDestroyOnLoad<FSMManager>.Inst.SwapMatchResultList);
                _chessBoard.ExecuteMatchResultList(SingletonDestroyOnLoad<FSMManager>.Inst.SwapMatchResultList);
                // Swap matches are run after the automatic ones and reset the counter. If both
                // lists had entries, the counter ends at 0.
                _comboAutoMatchCount = 0;

            }

            // Clears the queued matches and swap data that were read above before control moves
            // on.
            SingletonDestroyOnLoad<FSMManager>.Inst.ClearMatchAndBonusSwap();

            _stateMachine.EnterNextState();


        }

        public void Exit()
        {
            
        }

        public void Update()
        {

        }
        #endregion

        public bool CanEnter()
        {
            return SingletonDestroyOnLoad<FSMManager>.Inst.HasMatchOrBonusSwap();
        }
    }
}
