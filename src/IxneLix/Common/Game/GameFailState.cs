/*
 * Shows the level-lost UI. The state is entered once the level goal reports that no steps can be
 * used, or once the state machine has recorded a failed reshuffle. Since bBoardFull is always
 * true, the second test comes down to IsReshuffleFail being true. Enter only opens the "LevelLose"
 * UI and never moves the machine on.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class GameFailState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public GameFailState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.GameFail; }
        }

        public bool CanEnter()
        {
            bool bBoardFull = true;
            return !SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps()|| _stateMachine.IsReshuffleFail == bBoardFull;
        }

        public void Enter()
        {
            UIManager.instance.OpenUI("LevelLose");
        }

        public void Exit()
        {
            
        }

        public void Update()
        {
            
        }
    }
}
