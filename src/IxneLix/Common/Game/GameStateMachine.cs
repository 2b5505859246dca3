/*
 * Runs a match-3 level as a state machine. A transition table lists which state may follow which,
 * and NewState builds one object per state type, each sharing the board and this machine. Each
 * state gates its own entry in CanEnter, does its work in Enter or Update, and calls
 * EnterNextState when done. Play starts at Initialize, goes through a camera preview, then loops
 * between CheckFallingMatch and ExecuteMatch until the board settles, and branches at
 * CheckObstacles into camera, step, failure or ending states. Shared data sits in HasOperableCell,
 * in IsSettlementCompleted, in the LevelController and FSMManager singletons, and in the board's
 * ActiveRect.
 */
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 游戏流程状态机
    /// </summary>
    public class GameStateMachine : StateMachine<GameStateMachine.eStateType>
    {
        /// <summary>
        /// Each value must have a case in NewState, or NewState throws when that state is built.
        /// </summary>
        public enum eStateType
        {
            Initialize,
            
            CheckFallingMatch,
            ExecuteMatch,
            ExecuteBooster,
            CheckObstacles,
            Wait,

            CheckHasOperableCell,
            Reshuffle,
            AddSteps,
            GameFail,
            GameSuccess,
            CameraMovement,
            CameraPreview,
            HeroPower,
            
            EndingCheckGoals,
            EndingCheckObstacles,
            LevelCompleted,
            EndingSettlement,
            EndingTriggerBonus,

            UseFrontBoosters,
        }

        /// <summary>
        /// Transition table passed to the base StateMachine as FromState/ToState pairs. Most work
        /// states lead back to CheckFallingMatch. CheckObstacles has ten targets and is the main
        /// branch point. Whether a target is taken also depends on that state's CanEnter.
        /// </summary>
        private static StateRelation<eStateType>[] GameStateRelations = new StateRelation<eStateType>[]
        {  
            new StateRelation<eStateType>() { FromState = eStateType.ExecuteBooster, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.Initialize, ToState = eStateType.CameraPreview},
            new StateRelation<eStateType>() { FromState = eStateType.CameraPreview, ToState = eStateType.UseFrontBoosters},
            new StateRelation<eStateType>() { FromState = eStateType.CameraPreview, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.UseFrontBoosters, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.CheckFallingMatch, ToState = eStateType.ExecuteMatch},
            new StateRelation<eStateType>() { FromState = eStateType.CheckFallingMatch, ToState = eStateType.CheckObstacles},
            new StateRelation<eStateType>() { FromState = eStateType.ExecuteMatch, ToState = eStateType.CheckFallingMatch},


            new StateRelation<eStateType>() { FromState = eStateType.HeroPower, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.CameraMovement, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.EndingCheckGoals, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.EndingCheckObstacles, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.EndingSettlement, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.EndingTriggerBonus, ToState = eStateType.CheckFallingMatch},

            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.EndingCheckGoals},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.HeroPower},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.EndingCheckObstacles},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.LevelCompleted},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.EndingTriggerBonus},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.GameSuccess},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.AddSteps},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.CameraMovement},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.Reshuffle},
            new StateRelation<eStateType>() { FromState = eStateType.CheckObstacles, ToState = eStateType.Wait},

            new StateRelation<eStateType>() { FromState = eStateType.LevelCompleted, ToState = eStateType.EndingSettlement},
            new StateRelation<eStateType>() { FromState = eStateType.AddSteps, ToState = eStateType.GameFail},
            new StateRelation<eStateType>() { FromState = eStateType.AddSteps, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>() { FromState = eStateType.Reshuffle, ToState = eStateType.GameFail},
            new StateRelation<eStateType>() { FromState = eStateType.Reshuffle, ToState = eStateType.Wait},
        };
        
        /// <summary>
        /// The machine starts in Initialize. The _chessBoard used below is the board handed to the
        /// base constructor here.
        /// </summary>
        public GameStateMachine(ChessBoard chessBoard) : base(
            chessBoard,
            GameStateRelations,
            eStateType.Initialize)
        {
        }

        /// <summary>
        /// 棋盘是否存在可操作块
        /// </summary>
        public bool? HasOperableCell { get; private set; }
        
        /// <summary>
        /// 结算是否执行完成
        /// </summary>
        public bool IsSettlementCompleted { get; private set; }
        
        /// <summary>
        /// 状态机重建失败
        /// </summary>
        public bool IsReshuffleFail { get; set; }
        
        /// <summary>
        /// Clears the cached result to null. CheckHasOperableCell.CanEnter only passes while it is
        /// null, so the operable-cell search runs again after each player action.
        /// </summary>
        public void OnUserInput()
        {
            HasOperableCell = null;
        }
        
        /// <summary>
        /// 更新当前关卡是否还有可消除的块
        /// 只要有炸弹，或者存在交换后能匹配的块，就认为有可操作块
        /// </summary>
        public void UpdateHasOperableCell()
        {
            // A triggerable bonus on the board is enough. The swap-match search runs only when no
            // bonus is found, because || stops at the first true.
            HasOperableCell = _chessBoard.CheckHasTriggerBonus() || _chessBoard.CheckHasSwapMatch();
        }
        
        /// <summary>
        /// 更新结算是否执行完成
        /// 至少还有一个道具可以继续消除，则结算没有完成
        /// </summary>
        public void UpdateIsSettlementCompleted()
        {
            // Settlement is complete only when no step can be used and no bonus remains on the
            // board. For example, with steps still usable it stays false even on an empty board.
            IsSettlementCompleted = !SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps() && !_chessBoard.HasBonusInChessBoard();
        }
        
        /// <summary>
        /// Builds a new state object for the type. WaitState gets only the board; every other state
        /// also gets this machine so it can call EnterNextState.
        /// </summary>
        protected override IState<eStateType> NewState(eStateType type)
        {
            switch (type)
            {
                case eStateType.Initialize: return new InitializeState(_chessBoard, this);
                case eStateType.CheckFallingMatch: return new CheckFallingMatchState(_chessBoard, this);
                case eStateType.ExecuteMatch: return new ExecuteMatchState(_chessBoard, this);
                case eStateType.Wait: return new WaitState(_chessBoard);
                case eStateType.AddSteps: return new AddStepsState(_chessBoard, this);
                case eStateType.GameFail: return new GameFailState(_chessBoard, this);
                case eStateType.GameSuccess: return new GameSuccessState(_chessBoard, this);
                case eStateType.CheckHasOperableCell: return new CheckHasOperableCell(_chessBoard, this);
                case eStateType.Reshuffle: return new ReshuffleState(_chessBoard, this);
                case eStateType.CameraMovement: return new CameraMovementState(_chessBoard, this);
                case eStateType.CameraPreview: return new CameraPreviewState(_chessBoard, this);
                case eStateType.HeroPower: return new HeroPowerState(_chessBoard, this);
                case eStateType.CheckObstacles: return new CheckObstaclesState(_chessBoard, this);
                case eStateType.ExecuteBooster: return new ExecuteBoosterState(_chessBoard, this);
                case eStateType.EndingCheckGoals: return new EndingCheckGoalsState(_chessBoard, this);
                case eStateType.EndingCheckObstacles: return new EndingCheckObstaclesState(_chessBoard, this);
                case eStateType.LevelCompleted: return new LevelCompletedState(_chessBoard, this);
                case eStateType.EndingSettlement: return new EndingSettlementState(_chessBoard, this);
                case eStateType.EndingTriggerBonus: return new EndingTriggerBonusState(_chessBoard, this);
                case eStateType.UseFrontBoosters: return new UseFrontBoostersState(_chessBoard, this);
            }
            // Reached for any enum value that has no case above.
            throw new System.Exception("Error State Type: " + type);
        }
    }
    
    /// <summary>
    /// Opens the continue offer once steps run out, then waits for the UI's select event. When the
    /// event arrives, it may buy or grant extra steps before moving on.
    /// </summary>
    public class AddStepsState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Set once a select event has been handled. Update polls it to leave, and OnSelect checks
        /// it to ignore repeats.
        /// </summary>
        private bool _executed;

        public AddStepsState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
            _executed = false;
        }

        
        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.AddSteps;
        public bool CanEnter()
        {
            // Entered only when the level goal reports that no steps can be used.
            return !SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps();
        }

        public void Enter()
        {
            // Reset on each entry so that an earlier answer on a reused instance does not make
            // Update leave at once.
            _executed = false;
            // The handler is registered before the UI opens, so an answer raised during or after
            // opening is caught.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Game_AddStep_Select, OnSelect);
            // The product offered depends on how many times steps were already added this level,
            // taken from the boosters' addStepsTimes counter.
            int adEnergyTimes = SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.addStepsTimes;
            var product = BoostersConfigManager.Instance.GetAddStepsProducts(adEnergyTimes);
            MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelContinue", product);
        }
        
        private void OnSelect(ClientEvent p_eve)
        {
            // Only the first select event after entry is handled.
            if (_executed)
            {
                return;
            }

            // The event's first parameter tells whether the player accepted the offer.
            bool res = p_eve.GetParameter<bool>(0);
            
            if (res)
            {
                // The product is looked up again with the current counter, so the price charged
                // matches the current tier.
                var product = BoostersConfigManager.Instance.GetAddStepsProducts(SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.addStepsTimes);
                if (product != null)
                {
                    // Coins are checked and charged only in the E_Game play state. In any other
                    // play state, steps are added without cost.
                    if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
                    {
                        int num = PlayerLogic.GetInstance().BalanceLogic.GetMoney(Common.Config.ECurrencyXType.Currency_Coin);

                        // With too few coins, nothing is deducted and no steps are added. The
                        // state still finishes, because _executed is set below.
                        if (product.price <= num)
                        {
                            // A negative amount deducts the price, tagged with the AddStep action
                            // source.
                            PlayerLogic.GetInstance().BalanceLogic.AddMoney(Common.Config.ECurrencyXType.Currency_Coin, -product.price, Common.BI.eBITokenActionSource.AddStep);
                            SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.AddSteps();
                        }
                    }
                    else
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.Level.Boosters.AddSteps();
                    }
                }
            }

            // Set on accept, decline or a null product alike. On the next Update the state moves
            // on.
            _executed = true;
        }

        public void Exit()
        {
            // Removes the handler so that later select events no longer reach this state after it
            // exits.
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Game_AddStep_Select, OnSelect, true);
        }

        public void Update()
        {
            if (_executed)
            {
                // Per the table, the candidates are GameFail and CheckFallingMatch. Whether
                // GameFail or CheckFallingMatch follows depends on their CanEnter and the base
                // machine.
                _stateMachine.EnterNextState();
            }
        }
    }
    
    /// <summary>
    /// Moves the camera to the next board area when the Cameraman asks for it. First it removes
    /// chips that block movement, and on that pass it hands control back without moving.
    /// </summary>
    public class CameraMovementState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public CameraMovementState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.CameraMovement;
        public bool CanEnter()
        {
            // The Cameraman calls this per coordinate. A position counts when its cell exists and
            // holds a chip that is a level goal; a missing cell counts as false.
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.IsNeedToMove((x, y) =>
            {
                var cell = _chessBoard.GetCell(x, y);
                if (cell == null)
                {
                    return false;
                }

                var chipNode = cell.FirstChipNode;
                while (chipNode != null)
                {
                    if (SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsGoal(chipNode.Value))
                    {
                        return true;
                    }
                    chipNode = chipNode.Next;
                }
                return false;
            });
        }

        public void Enter()
        {
            // Player input is turned off while the camera works. CheckFallingMatch turns it back
            // on.
            if (GeneralInput.Inst != null)
            {
                GeneralInput.Inst.Enable = false;
            }

            // Records whether any blocking chip was removed anywhere on the board. That decides
            // between moving the camera and leaving at once.
            bool hasDestroy = false;
            foreach (var cell in _chessBoard.Cells)
            {
                // A new set for each board cell, collecting every cell whose falling must be
                // judged again after removals.
                var cells = new HashSet<ICell>();
                //销毁Cell上的全部阻挡块
                var node = cell.FirstDestroyableChipNode;
                // Walks from the first destroyable chip and removes chips while each one can block
                // movement. It stops at the first chip that cannot.
                while (node != null)
                {
                    if (!node.Value.CouldBlockMove)
                    {
                        break;
                    }

                    hasDestroy = true;

                    cells.Add(cell);

                    // Next is read before the chip is removed, so the walk can go on afterwards.
                    var nextNode = node.Next;
                    // A chip that covers more cells adds those cells too, so they also judge
                    // falling again.
                    if (node.Value.AdditionalCells != null && node.Value.AdditionalCells.Length > 0)
                    {
                        for (int i = 0; i < node.Value.AdditionalCells.Length; i++)
                        {
                            if (!cells.Contains(node.Value.AdditionalCells[i]))
                            {
                                cells.Add(node.Value.AdditionalCells[i]);
                            }
                        }
                    }

                    if (!cells.Contains(node.Value.Cell))
                    {
                        cells.Add(node.Value.Cell);
                    }
                    
                    // The chip is removed from its own Cell, which can differ from the cell being
                    // walked. The destroy event is raised against the walked cell.
                    node.Value.Cell.RemoveChip(node.Value, null);
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell, node.Value, new CellDestroyParam(eCellDestroyType.Other));
                    node = nextNode;
                }

                foreach (var item in cells)
                {
                    // Each affected cell enters JudgeFalling, locked for CellDestroyLockFrame
                    // frames with DestroyProtect set.
                    item.EnterState(eCellState.JudgeFalling, new CellStateJudgeFallingParam()
                    {
                        LockFrame = Match3Config.CellDestroyLockFrame,
                        DestroyProtect = true
                    });
                }
            }
            
            // The camera moves only when nothing was removed. Otherwise control goes back to
            // CheckFallingMatch, the only target in the table, and a later pass through
            // CheckObstacles can come back here to move.
            if (!hasDestroy)
            {
                SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.MoveToNext(
                    SingletonDestroyOnLoad<Display.Spawner>.Inst.Root, 
                    SingletonDestroyOnLoad<Display.LevelDisplayController>.Inst.CellSize,
                    OnComplete);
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

        private void OnComplete()
        {
            // ActiveRect follows the camera's new rect, so the ending states' scans cover the area
            // now in view.
            _chessBoard.ActiveRect = SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.GetCurrent();
            _stateMachine.EnterNextState();
        }
    }
    
    /// <summary>
    /// Shows a preview of the whole level before play starts, then hands over to front boosters or
    /// to matching.
    /// </summary>
    public class CameraPreviewState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public CameraPreviewState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.CameraPreview;
        public bool CanEnter()
        {
            return true;
        }

        public void Enter()
        {
            if (GeneralInput.Inst != null)
            {
                GeneralInput.Inst.Enable = false;
            }
            
            var cameraman = SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman;
            // The mask is set up only while the Cameraman has none. With more than one camera
            // rect, the board mask is given to the Cameraman; with one rect, the mask object is
            // hidden.
            if (cameraman.spriteMask == null)
            {
                if (cameraman.cameraRects.Length > 1)
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.spriteMask =
                        Display.Match3Game.Instance.chessboardMask;
                }
                else
                {
                    Display.Match3Game.Instance.chessboardMask.gameObject.SetActive(false);
                }
            }
            SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.PreviewAll(
                SingletonDestroyOnLoad<Display.Spawner>.Inst.Root, 
                SingletonDestroyOnLoad<Display.LevelDisplayController>.Inst.CellSize, 
                2.0f, 
                OnComplete);
        }

        public void Exit()
        {
            
        }

        public void Update()
        {
            
        }

        private void OnComplete()
        {
            // Reports that the preview has finished, passing the level id.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Game_LevelFinishCameraPreview, false, 0, SingletonDestroyOnLoad<LevelController>.Inst.Level.Data.level_id);
            // ActiveRect is set to the current camera rect before play starts, so later board
            // scans stay inside it.
            _chessBoard.ActiveRect = SingletonDestroyOnLoad<LevelController>.Inst.Level.Cameraman.GetCurrent();
            // The table allows UseFrontBoosters or CheckFallingMatch next.
            _stateMachine.EnterNextState();
        }
    }


    /// <summary>
    /// Enables input and checks the board for matches each frame. Found matches go to the shared
    /// FSMManager list; otherwise it waits for the board to be stable.
    /// </summary>
    public class CheckFallingMatchState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        
        public CheckFallingMatchState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }
        
        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.CheckFallingMatch;

        public bool CanEnter() => true;

        public void Enter()
        {
            if (GeneralInput.Inst != null)
            {
                // Input is turned back on here after states such as the camera states turned it
                // off.
                GeneralInput.Inst.Enable = true;
            }
        }

        public void Exit()
        {
        }

        public void Update()
        {
            List<MatchResult> matchResultList;
            // GetGlobalMatchList reports success with its bool and fills the list. If it returns
            // true with an empty list, this frame does nothing, and the stable-board check below
            // is skipped too.
            if (_chessBoard.IsActived() && _chessBoard.GetGlobalMatchList(out matchResultList))
            {
                if (matchResultList.Count > 0)
                {
                    for (int i = 0; i < matchResultList.Count; i++)
                    {
                        var matchResult = matchResultList[i];
                        for (int j = 0; j < matchResult.CellPoss.Length; j++)
                        {
                            var cell = _chessBoard.GetCell(matchResult.CellPoss[j]);
                            if (cell != null)
                            {
                                // Each matched cell is locked against falling and swapping, with
                                // itself as the locker, so the matched chips stay in place until
                                // the match is executed.
                                cell.LockFallingBy(cell);
                                cell.LockSwapBy(cell);
                            }
                        }
                    }
                    // The results pass to the next state through FSMManager.MatchResultList. Per
                    // the table, that next state is ExecuteMatch or CheckObstacles.
                    SingletonDestroyOnLoad<FSMManager>.Inst.MatchResultList.AddRange(matchResultList);
                    _stateMachine.EnterNextState();
                }
            }
            else
            {
                // With no match, the state leaves only once the board has stopped moving.
                if (_chessBoard.IsChessboardStable())
                {
                    _stateMachine.EnterNextState();
                }
            }
        }
    }

    /// <summary>
    /// 检查道具是否无解，并尝试重建
    /// </summary>
    public class CheckHasOperableCell : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public CheckHasOperableCell(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.CheckHasOperableCell;
        public bool CanEnter()
        {
            // Runs only while the cached result is null and the board is stable. In practice that
            // means once after each OnUserInput.
            return !_stateMachine.HasOperableCell.HasValue && _chessBoard.IsChessboardStable();
        }

        public void Enter()
        {
            // The check finishes inside Enter, and the state leaves at once; Update has nothing to
            // do.
            _stateMachine.UpdateHasOperableCell();
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
            
        }

        public void Update()
        {
            
        }

    }

    /// <summary>
    /// 检查关卡是否失败，替换道具
    /// </summary>
    public class CheckObstaclesState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public CheckObstaclesState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.CheckObstacles;
        public bool CanEnter()
        {
            // Entered only on a stable board.
            return _chessBoard.IsChessboardStable();
        }

        public void Enter()
        {
            // The enter and exit events bracket this state for LevelLogicDelegate listeners.
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseCheckObstaclesStateEnter();
        }

        public void Exit()
        {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseCheckObstaclesStateExit();
        }

        public void Update()
        {
            // Checked again each frame. The state stays until the board is stable, then leaves for
            // one of the ten targets in the table.
            if (_chessBoard.IsChessboardStable())
            {
                _stateMachine.EnterNextState();   
            }
        }
    }
    
    public class EndingCheckGoalsState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        private int settlementFrame;
        /// <summary>
        /// Set on the first entry, so the one-time ending setup in Enter runs only once for this
        /// instance.
        /// </summary>
        private bool _entered;

        public EndingCheckGoalsState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.EndingCheckGoals;
        public bool CanEnter()
        {
            // Requires all goals to be collected. After the first entry, it passes again only
            // while some goal animation has not finished.
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected()
                   && (!_entered || !SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllAnimFinished());
        }

        public void Enter()
        {
            if (!_entered)
            {
                _entered = true;
                // Pauses the input state machine, so player moves stop once the ending has begun.
                SingletonDestroyOnLoad<FSMManager>.Inst.InputStateMachine.Paused = true;
                SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseEndingCheckGoals();
                
                //结番：盘面改变开始存储
                SingletonDestroyOnLoad<LevelController>.Inst.Level.birthPointSetting.ChangeEndingDropTable();
                // After the level-wide drop table changes, each birth point switches to its ending
                // drop setting.
                for (int i = 0; i < _chessBoard.BirthPoints.Count; ++i)
                {
                    BirthPoint birthPoint = _chessBoard.BirthPoints[i];
                    birthPoint.ChangeEndingDropSetting();
                }
            }

            // The state leaves right away on every entry. CheckFallingMatch is its only target.
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
        }

        public void Update()
        {
        }
    }

    /// <summary>
    /// Runs once all goals are collected. It removes chips marked for destruction at the ending
    /// from each cell in the active rect, then sets every cell there to judge falling.
    /// </summary>
    public class EndingCheckObstaclesState : IEnterOnceState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public EndingCheckObstaclesState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        private int settlementFrame;
        
        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.EndingCheckObstacles;
        /// <summary>
        /// Part of IEnterOnceState; this class itself never sets it.
        /// </summary>
        public bool Entered { get; set; }

        public bool CanEnter()
        {
            // Entered whenever all goals are collected.
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected();
        }

        public void Enter()
        {
            var activeRect = _chessBoard.ActiveRect;
            // The outer variable named y walks the rect's x range and is passed first to Position.
            // Cells are therefore visited over [xMin,xMax) by [yMin,yMax).
            for (int y = _chessBoard.ActiveRect.xMin; y < _chessBoard.ActiveRect.xMax; y++)
            {
                for (int x = _chessBoard.ActiveRect.yMin; x < _chessBoard.ActiveRect.yMax; x++)
                {
                    var cell = _chessBoard.GetCell(new Position(y, x));
                    if (cell == null)
                    {
                        continue;
                    }
                    
                    cell.RemoveFlag(512);
                    
                    //结局状态下销毁的阻挡块
                    var node = cell.FirstDestroyableChipNode;
                    // Leading chips with ending_destroy set are removed, and the walk stops at the
                    // first chip without it.
                    while (node != null)
                    {
                        if (!node.Value.Data.properties.ending_destroy)
                        {
                            break;
                        }

                        var nextNode = node.Next;
                        cell.RemoveChip(node.Value, null);
                        // The chip is reported destroyed with the DestroyByHammer type.
                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell, node.Value, new CellDestroyParam(eCellDestroyType.DestroyByHammer));
                        node = nextNode;
                    }
                    
                    // Every cell in the rect judges falling again, even when nothing was removed.
                    // DestroyProtect is false here, unlike the camera state.
                    cell.EnterState(eCellState.JudgeFalling, new CellStateJudgeFallingParam()
                    {   
                        LockFrame = Match3Config.CellDestroyLockFrame,
                        DestroyProtect = false
                    });
                }
            }
            // The state leaves at once; the table target is CheckFallingMatch.
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
        }

        public void Update()
        {
        }
    }

    /// <summary>
    /// Turns the remaining steps into bonuses on randomly chosen color cells, spread over frames. A
    /// step that yields no bonus adds ending gold instead.
    /// </summary>
    public class EndingSettlementState : IEnterOnceState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Frames planned for each remaining step. Together with the step count, this sets the
        /// total settlement time.
        /// </summary>
        private int settlementFrame = Match3Config.SettlementStepsIntervalFrame;
        /// <summary>
        /// Distinct color cells picked in Enter, at most one per step. Update consumes them one by
        /// one.
        /// </summary>
        private List<Cell> _selectedCells = new List<Cell>();
        /// <summary>
        /// Frame gap between consecutive step uses, which is also the gap between bonus spawns.
        /// </summary>
        private float _generateDeltaFrameF;
        private int _curIndex;
        private int _totalCellCount;
        private int _startFrame;

        private int _leftStepIndex;
        private int _leftSteps;
        
        /// <summary>
        /// Holds each turned cell until its delayed action creates the bonus. Every action dequeues
        /// the oldest cell.
        /// </summary>
        private Queue<Cell> _turnedCells = new Queue<Cell>();
        
        public EndingSettlementState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.EndingSettlement;
        public bool Entered { get; set; }

        public bool CanEnter()
        {
            return true;
        }

        public void Enter()
        {
            uint leftSteps = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
            // With no steps left, the ending process starts at once and nothing is scheduled.
            if (leftSteps == 0)
            {
                _chessBoard.StartEndingProcess();
                _stateMachine.EnterNextState();
                return;
            }

            _leftSteps = (int) leftSteps;
            _curIndex = 0;
            _totalCellCount = 0;
            _leftStepIndex = 0;
            
            _selectedCells.Clear();

            //检索所有的
            List<Cell> cells = new List<Cell>();
            var activeRect = _chessBoard.ActiveRect;
            for (int y = _chessBoard.ActiveRect.xMin; y < _chessBoard.ActiveRect.xMax; y++)
            {
                for (int x = _chessBoard.ActiveRect.yMin; x < _chessBoard.ActiveRect.yMax; x++)
                {
                    var cell = _chessBoard.GetCell(new Position(y, x));
                    if (cell == null)
                    {
                        continue;
                    }

                    // Only cells whose first destroyable chip is a color chip can become bonuses.
                    if (cell.FirstDestroyableChip == null)
                    {
                        continue;
                    }

                    if (cell.FirstDestroyableChip.ChipType != Common.Config.EChipType.CT_Color)
                    {
                        continue;
                    }
                    cells.Add(cell);
                }
            }

            var len = cells.Count;
            // Draws min(leftSteps, cell count) cells at random without repeats. For example, 5
            // steps on a board with 3 color cells selects 3 cells.
            for (int i = 0; i < leftSteps && i < len; i++)
            {
                var index = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)cells.Count);
                var cell = cells[(int)index];
                _selectedCells.Add(cell);
                cells.RemoveAt((int)index);
            }

            _totalCellCount = _selectedCells.Count;
            if (_totalCellCount > 0)
            {
                // Total frames are interval × steps, spread over the selected cells. For example,
                // an interval of 10, 5 steps and 3 cells give 50/3 ≈ 16.67 frames per gap. With no
                // cells, the gap keeps its previous value, 0 on a new instance, and then one step
                // is used every frame.
                var frame = settlementFrame * (int )leftSteps;  //结算总帧数
                _generateDeltaFrameF = frame / (float) _totalCellCount;
            }

            // Frame counts in Update are measured from this frame.
            _startFrame = FrameSchedule.Inst.FrameCount;
        }

        public void Exit()
        {
        }

        public void Update()
        {
            // Once no step can be used, the ending process starts and the state leaves. Delayed
            // bonus actions already registered still run afterwards.
            if (!SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps())
            {
                _chessBoard.StartEndingProcess();
                _stateMachine.EnterNextState();
                return;
            }
            
            var nowFrame = FrameSchedule.Inst.FrameCount - _startFrame;

            //使用步数
            bool needUseStep = false;
            
            if (_leftStepIndex < _leftSteps)
            {
                // Step i is used at frame floor(gap × i). With a gap of 16.67 and 5 steps, steps
                // fall on frames 0, 16, 33, 50 and 66.
                var toFrame = Mathf.FloorToInt(_generateDeltaFrameF * _leftStepIndex);
                if (nowFrame >= toFrame)
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.UseSteps(1);
                    needUseStep = true;
                    _leftStepIndex++;
                }
            }

            bool generateBonus = false;
            
            if (_selectedCells.Count > 0 && _curIndex < _totalCellCount)
            {
                // Bonuses follow the same timing, but only up to the selected count. In the
                // example, bonuses come at frames 0, 16 and 33, so the steps at frames 50 and 66
                // become gold.
                var toFrame = Mathf.FloorToInt(_generateDeltaFrameF * _curIndex);
                if (nowFrame >= toFrame)
                {
                    // A random remaining cell is chosen, so bonuses appear in a different order
                    // than the cells were selected.
                    var index = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)_selectedCells.Count);
                    var cell = _selectedCells[(int)index];
                    _selectedCells.RemoveAt((int)index);
                    _turnedCells.Enqueue(cell);
                    // The step-to-bonus event and sound start at once. The bonus itself is created
                    // StepToBonusFrame frames later on the queued cell.
                    SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseStepToBonus(cell);
                    LuaFramework.Util.PlayEffSound("level_leftmoves_fly_to_board");
                    FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                    {
                        _chessBoard.SettlementGenerateBonus(_turnedCells.Dequeue());
                    }, Match3Config.StepToBonusFrame);
                    generateBonus = true;
                    _curIndex++;
                }
            }

            //如果只用到了步数，没有生成Bonus, 获取金币
            if (needUseStep && !generateBonus)
            {
                // If game_config cannot be found, a step without a bonus adds no gold.
                var lt = AppFacade.Instance.gameConfigManager.GetXmlByName<Common.Config.PBGameConfig>("game_config");
                if (lt != null)
                {
                    // One of three gold award amounts is chosen at random for this step.
                    var index = (int) SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(3);
                    if (index == 0)
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int) lt.gold_bomb_award;
                    }
                    else if (index == 1)
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int) lt.gold_rocket_award;
                    }
                    else if (index == 2)
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int) lt.gold_kite_award;
                    }
                }
            }
        }

        private void GenerateBonus(Cell cell)
        {
        }
    }

    /// <summary>
    /// Waits while the board's ending process runs, then leaves once the board reports it has
    /// finished.
    /// </summary>
    public class EndingTriggerBonusState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public EndingTriggerBonusState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType => GameStateMachine.eStateType.EndingTriggerBonus;
        public bool CanEnter()
        {
            // Entered only after all goals are collected and while the ending process is still
            // running.
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected() 
                   && !_chessBoard.ProcessEndingFinished;
        }

        public void Enter()
        {
        }

        public void Exit()
        {
        }

        public void Update()
        {
            // Polled each frame. The only target in the table is CheckFallingMatch.
            if (_chessBoard.ProcessEndingFinished)
            {
                _stateMachine.EnterNextState();
            }
        }
    }
}
