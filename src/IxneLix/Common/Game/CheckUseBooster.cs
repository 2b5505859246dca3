/*
 * Applies a hammer booster to the chosen cell when the cell's first destroyable chip can be
 * hammered. In that case it hands the booster to FSMManager and locks the cell, and it reports the
 * attempt either way. Other booster types do nothing. The booster selection is always cleared
 * before the turn returns to WaitUserInput.
 */
namespace IxneLix.Common.Game
{
    public class CheckUseBooster : IState<InputStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private InputStateMachine _stateMachine;

        public CheckUseBooster(ChessBoard chessBoard, InputStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType
        {
            get { return InputStateMachine.eStateType.CheckUseBooster; }
        }

        public bool CanEnter()
        {
            return _stateMachine.UseBooster;
        }

        public void Enter()
        {
            if (_stateMachine.SelectedBooster == eBoosterType.Hammer || _stateMachine.SelectedBooster == eBoosterType.HeavyHammer)
            {
                Cell cell = _chessBoard.GetCell(_stateMachine.BoosterPos1, true);
                if (cell != null)
                {
                    bool hasUsedBooster = false;
                    // Only Filled or None cells are hammered. A cell in any other state is
                    // reported with hasUsedBooster set to false.
                    if (cell.State == eCellState.Filled || cell.State == eCellState.None)
                    {
                        if (cell.FirstDestroyableChip != null && cell.FirstDestroyableChip.CouldDestroyByHammer)
                        {
                            FSMManager.Inst.UseBooster = true;
                            FSMManager.Inst.BoosterType = _stateMachine.SelectedBooster;
                            FSMManager.Inst.BoosterPos1 = _stateMachine.BoosterPos1;
                            cell.LockFallingBy(cell);
                            cell.LockSwapBy(cell);
                            // Unlike a swap, the hammer also locks the cell against matching, on
                            // top of the falling and swap locks.
                            cell.LockMatchBy(cell);
                            cell.SetFlag(eCellFlag.DoubleClick_ForbidOperation);
                            hasUsedBooster = true;
                            _chessBoard.ActiveOnTouch();
                        }
                    }
                    // The event is raised for any existing cell, whether the booster was used or
                    // not. No event is raised when the position has no cell.
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(_stateMachine.SelectedBooster, cell, null, hasUsedBooster);
                }   
            }
            // These are cleared before EnterNextState. Otherwise WaitUserInput.Update would see
            // the hammer still armed and send the turn straight back here.
            _stateMachine.SelectedBooster = eBoosterType.None;
            _stateMachine.UseBooster = false;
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
