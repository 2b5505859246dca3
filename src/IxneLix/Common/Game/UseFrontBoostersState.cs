/*
 * Applies the boosters chosen before the level starts. CanEnter admits the state only when the
 * player's profile lists at least one booster product. Enter calls the level's UseFrontBoosters
 * and moves to the next state whatever it returns, so the state lasts a single call.
 */
using IxneLix.Common.Utility;
using IxneLix.Match3;
using MatchGame.MatchEditor;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class UseFrontBoostersState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        private int _beginFrame;

        public UseFrontBoostersState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.UseFrontBoosters; }
        }

        public void Enter()
        {
            // Both outcomes lead straight on to the next state, so the return value has no effect
            // here.
            if (SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.UseFrontBoosters())
            {
                _stateMachine.EnterNextState();
            }
            else
            {
                _stateMachine.EnterNextState();
            }
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }

        public bool CanEnter()
        {
            return SingletonBase<GlobalProfileData>.GetInstance().BoostersProducts.Count > 0;
        }
    }
}
