/*
 * Idles until the player either arms a hammer booster or finishes selecting two positions on the
 * board. It then records the choice and hands it over.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class WaitUserInputState : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public WaitUserInputState(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.WaitUserInput; }
        }

        public bool CanEnter()
        {
            return true;
        }

        public void Enter()
        {
        }

        public void Exit()
        {
        }

        public void Update()
        {
            // This is checked first, so an armed hammer takes priority over a swap selected in the
            // same frame.
            if ((_stateMachine.SelectedBooster == eBoosterType.Hammer || _stateMachine.SelectedBooster == eBoosterType.HeavyHammer) && _stateMachine.UseBooster)
            {
                _stateMachine.EnterNextState();
                return;
            }

            if (_chessBoard.SelectedPos1.HasValue && _chessBoard.SelectedPos2.HasValue)
            {
                // Writes the swap to the replay log with the current frame count before the
                // board's selection is cleared.
                SingletonDestroyOnLoad<ReplayWriter>.Inst.AddRecord(FrameSchedule.Inst.FrameCount,
                        EMatch3RecordType.MR_Swap, (uint)_chessBoard.SelectedPos1.Value.X, (uint)_chessBoard.SelectedPos1.Value.Y, (uint)_chessBoard.SelectedPos2.Value.X, (uint)_chessBoard.SelectedPos2.Value.Y, 0);
                _stateMachine.SelectedPos1 = _chessBoard.SelectedPos1.Value;
                _stateMachine.SelectedPos2 = _chessBoard.SelectedPos2.Value;
                // Clearing the board's selection stops the next Update from submitting the same
                // swap again.
                _chessBoard.ClearSelectedPos(false);
                // If UseBooster is set with a booster other than a hammer, CheckSwap refuses entry
                // and CheckUseBooster takes the turn instead.
                _stateMachine.EnterNextState();
            }
        }
    }
}
