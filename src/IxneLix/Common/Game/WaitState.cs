/*
 * Idle state in which the player may act. CanEnter admits it only once the board reports itself
 * stable. Enter turns input on, resets the board's count of sequential matches and raises the
 * wait-enter event, and Exit raises the matching exit event. Update polls a request flag in
 * FSMManager and, when it is set, jumps straight to the ExecuteMatch state.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Match3;
using MatchGame.MatchEditor;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 等待状态
    /// </summary>
    public class WaitState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        public WaitState(ChessBoard chessBoard)
        {
            _chessBoard = chessBoard;
        }

        #region IState成员

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.Wait; }
        }

        public bool CanEnter()
        {
            return _chessBoard.IsChessboardStable();
        }

        public void Enter()
        {
            //允许玩家操作
            if (GeneralInput.Inst != null) GeneralInput.Inst.Enable = true;
            // Resetting here starts the next sequence of matches from zero once the player acts
            // again.
            _chessBoard.ResetSequenceMatchTimes();
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitStateEnter();
        }

        public void Exit()
        {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitStateExit();
        }

        public void Update()
        {
            if (SingletonDestroyOnLoad<FSMManager>.Inst.NeedCheckWaitToExecuteMatch)
            {
                // The flag is cleared before the jump so that the request is used only once, even
                // if ExecuteMatch hands control straight back here.
                SingletonDestroyOnLoad<FSMManager>.Inst.NeedCheckWaitToExecuteMatch = false;
                SingletonDestroyOnLoad<FSMManager>.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.ExecuteMatch);
            }
        }
        #endregion
    }
}
