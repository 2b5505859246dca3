/*
 * Opens the "LevelFinished" UI once the level goal reports that every target has been collected.
 * The state holds no state of its own and never calls EnterNextState, so control stays here after
 * the UI opens.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class GameSuccessState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public GameSuccessState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.GameSuccess; }
        }

        public bool CanEnter()
        {
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected();
        }

        public void Enter()
        {
            UIManager.instance.OpenUI("LevelFinished");
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }
    }
}
