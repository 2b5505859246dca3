/*
 * Plays a rejected swap as a failed animation and goes straight back to waiting for input.
 */
namespace IxneLix.Common.Game
{
    public class SwapFailState : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public SwapFailState(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.SwapFail; }
        }

        public bool CanEnter()
        {
            // A block overrides everything: even a swap with match results or a special type ends
            // here.
            if (_stateMachine.IsSwapBlocked)
            {
                return true;
            }

            if (_stateMachine.SwapMatchResultList != null && _stateMachine.SwapMatchResultList.Count > 0)
            {
                return false;
            }

            if (_stateMachine.SwapType != eSwapType.Normal_Normal)
            {
                return false;
            }

            // This is reached only with no match results and a plain Normal_Normal type, the exact
            // opposite of SwapSuccessState.CanEnter.
            return true;
        }

        public void Enter()
        {
            _chessBoard.ActiveOnTouch();
            // false marks the animation as unsuccessful, and no callback is passed. The selected
            // positions are only read here, not cleared.
            _chessBoard.playSwapAnim(_stateMachine.SelectedPos1, _stateMachine.SelectedPos2, false, null, _stateMachine.IsSwapBlocked);
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
        }

        public void Update()
        {
        }
    }
}
