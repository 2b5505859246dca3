/*
 * Opens the level: it disables input, runs the camera's first preview over the spawned board and
 * opens the "LevelStart" UI. Update waits until UILevelStartShowFrame frames have passed since
 * Enter, then closes the UI, waits for the close to finish, enables swap tips and moves to the
 * next state. CanEnter always admits the state.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using System.Runtime.CompilerServices;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 初始化状态
    /// </summary>
    public class InitializeState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Frame count at Enter; the start UI timer is measured from it.
        /// </summary>
        private int _beginFrame;

        /// <summary>
        /// Set once the close has been requested, so CloseUI is called only once. It is not reset
        /// in Enter.
        /// </summary>
        private bool _closeStartUI = false;
        private UIManager.CloseYield _closeStartUIYield;

        public InitializeState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.Initialize; } 
        }

        public void Enter()
        {
            if (GeneralInput.Inst != null) GeneralInput.Inst.Enable = false;
            SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.PreviewFirst(
                SingletonDestroyOnLoad<Spawner>.Inst.Root, SingletonDestroyOnLoad<LevelDisplayController>.Inst.CellSize);
            UIManager.instance.OpenUI("LevelStart");
            _beginFrame = FrameSchedule.Inst.FrameCount;
        }

        public void Exit()
        {

        }

        public void Update()
        {
            // The test is strict. With a begin frame of 100 and a show time of 60, the close is
            // requested on frame 161.
            if (!_closeStartUI && _beginFrame + Match3Config.UILevelStartShowFrame < FrameSchedule.Inst.FrameCount)
            {
                _closeStartUI = true;
                _closeStartUIYield = UIManager.instance.CloseUI("LevelStart");
            }
            else if (_closeStartUI)
            {
                if (_closeStartUIYield != null)
                {
                    // Moves on only once the close yield no longer asks to wait. If CloseUI
                    // returned null, the state moves on in the very next Update.
                    if (!_closeStartUIYield.keepWaiting)
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.SwapTips.Enable = true;
                        _stateMachine.EnterNextState();
                    }
                }
                else
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.SwapTips.Enable = true;
                    _stateMachine.EnterNextState();
                }
            }
        }

        public bool CanEnter()
        {
            return true;
        }
    }
}
