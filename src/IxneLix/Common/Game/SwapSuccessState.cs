/*
 * Carries out an accepted swap. A double click hands its positions to FSMManager at once. A real
 * swap plays its animation and passes its match results and special swap type to FSMManager when
 * the animation callback runs. Both paths raise the swap-success event and then return to step
 * checking.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class SwapSuccessState : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public SwapSuccessState(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.SwapSuccess; }
        }

        public bool CanEnter()
        {
            if (_stateMachine.IsSwapBlocked)
            {
                return false;
            }

            if (_stateMachine.SwapMatchResultList != null && _stateMachine.SwapMatchResultList.Count > 0)
            {
                return true;
            }

            if (_stateMachine.SwapType != eSwapType.Normal_Normal)
            {
                return true;
            }
            return false;
        }

        public void Enter()
        {
            _chessBoard.ActiveOnTouch();

            // A double click has nothing to animate, so its data goes to FSMManager right away.
            if (_stateMachine.SwapType == eSwapType.Bonus_DoubleClick)
            {
                FSMManager.Inst.SwapType = _stateMachine.SwapType;
                FSMManager.Inst.SwapPos1 = _stateMachine.SelectedPos1;
                FSMManager.Inst.SwapPos2 = _stateMachine.SelectedPos2;
            }
            else
            {
                // These are copied to locals because the callback may run after CheckSwapState has
                // reset these fields, which it does as soon as EnterNextState returns.
                List<MatchResult> matchResults = _stateMachine.SwapMatchResultList;
                eSwapType swapType = _stateMachine.SwapType;
                Position swapPos1 = _stateMachine.SelectedPos1;
                Position swapPos2 = _stateMachine.SelectedPos2;
                _chessBoard.playSwapAnim(_stateMachine.SelectedPos1, _stateMachine.SelectedPos2, true, () => {
                if (matchResults.Count > 0)
                {
                    // Results are appended rather than replacing the list, so results already
                    // queued in FSMManager are kept.
                    FSMManager.Inst.SwapMatchResultList.AddRange(matchResults);
                }
                // A plain swap passes on only its match results. A special type also passes on the
                // two positions.
                if (swapType != eSwapType.Normal_Normal)
                {
                    FSMManager.Inst.SwapType = swapType;
                    FSMManager.Inst.SwapPos1 = swapPos1;
                    FSMManager.Inst.SwapPos2 = swapPos2;
                }
            }, _stateMachine.IsSwapBlocked);
            }
            // The event is raised when the animation is started, not from its callback.
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseSwapSuccess();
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
