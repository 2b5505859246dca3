/*
 * Holds the turn until the level goal allows steps to be used, then moves on to waiting for input.
 */
namespace IxneLix.Common.Game
{
    public class CheckLeftStepsState : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public CheckLeftStepsState(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.CheckLeftSteps; }
        }

        public bool CanEnter()
        {
            return true;
        }

        public void Enter()
        {
            // Checking on entry lets the turn go on in the same frame when steps are already
            // available.
            if (SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps())
            {
                _stateMachine.EnterNextState();
            }
        }

        public void Exit()
        {
        }

        public void Update()
        {
            // While steps are not usable, the state stays put and retries here on every update.
            // Nothing else leaves this state.
            if (SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps())
            {
                _stateMachine.EnterNextState();
            }
        }
    }
}
