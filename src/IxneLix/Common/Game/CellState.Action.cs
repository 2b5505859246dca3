/*
 * Runs each board cell's falling state machine. Every state is a CellStateAction subclass that
 * plugs handlers into Enter, Exit and the begin, tick and end frame hooks. OnEnter stores the
 * typed parameter and registers the hooks with FrameSchedule, and OnExit removes them, so a state
 * runs per-frame code only while it is current. Cells move between states through
 * OwnerCell.EnterState: Wait pulls chips from an upstream cell into InFilling, InFilling advances
 * the fall each frame until InFillEnd, and InFillEnd settles to Filled once nothing below can take
 * the chips. Pause parks cells with no active source, and JudgeFalling and SpawnBonus count frames
 * before returning to Filled or Wait.
 */
using System;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using System.Linq;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    #region Base
    public class CellStateAction<TParam> : ICellStateAction where TParam : class, ICellStateParam
    {
        /// <summary>
        /// These handles are non-null only while the state is current and the matching hook was
        /// set; OnExit uses them to unregister.
        /// </summary>
        private IFrameActionIndex _beginHandle;
        private IFrameActionIndex _tickHandle;
        private IFrameActionIndex _endHandle;

        public CellStateAction(ICell ownerCell)
        {
            OwnerCell = ownerCell;
        }

        public Action BeginFrame { get; set; }

        public Action TickFrame { get; set; }

        public Action EndFrame { get; set; }

        public Action Enter { get; set; }

        public Action Exit { get; set; }

        public eCellState State { get; protected set; }

        public TParam Param { get; protected set; }

        public ICell OwnerCell { get; protected set; }

        ICellStateParam ICellStateAction.Param { get { return Param; } }

        public void OnEnter(ICellStateParam param)
        {
            // The as cast gives null for a parameter of another type, so callers must pass the
            // param class that matches the state.
            Param = param as TParam;
            if (BeginFrame != null)
            {
                // Each hook stays registered until OnExit removes it through its saved handle; the
                // three priorities separate begin, tick and end work.
                _beginHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellBeginFrame, BeginFrame, -1);
            }
            if (TickFrame != null)
            {
                _tickHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellTickFrame, TickFrame, -1);
            }
            if (EndFrame != null)
            {
                _endHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellEndFrame, EndFrame, -1);
            }
            if (Enter != null)
            {
                Enter.Invoke();
            }
        }

        /// <summary>
        /// Removes each registered hook and clears its handle, so a later OnEnter starts clean,
        /// then runs the Exit handler.
        /// </summary>
        public void OnExit()
        {
            if (_beginHandle != null)
            {
                _beginHandle.Remove();
                _beginHandle = null;
            }
            if (_tickHandle != null)
            {
                _tickHandle.Remove();
                _tickHandle = null;
            }
            if (_endHandle != null)
            {
                _endHandle.Remove();
                _endHandle = null;
            }
            if (Exit != null)
            {
                Exit.Invoke();
            }
        }
    }
    #endregion
    #region Filled
    public class CellStateFilledParam : ICellStateParam
    {
    }

    public class CellStateFilled : CellStateAction<CellStateFilledParam>
    {
        public CellStateFilled(ICell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.Filled;
            Enter = EnterFilled;
            BeginFrame = BeginFrameFilled;
        }

        //if by max cell state is filled after gravity step, should call this function
        void EnterFilled()
        {
            // Entering Filled asks the FSM manager to check for matches that are waiting to
            // execute.
            SingletonDestroyOnLoad<FSMManager>.Inst.NeedCheckWaitToExecuteMatch = true;
            // An unreachable cell does not stay Filled but moves on to Pause, and BeginFrameFilled
            // repeats this check on later frames.
            if(OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }

            //from inFillEnd state to newcell state
            //广播CellChipDrop和CellChipDropEnd
            if(OwnerCell.PreState == eCellState.InFillEnd)
            {
                //落下到新的位置
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDropEnd(OwnerCell, OwnerCell.FallingProcess.Chips, FrameSchedule.Inst.FrameCount);

                // After the drop-end event, each chip that fell here forgets the cell it fell
                // from.
                foreach (var item in OwnerCell.FallingProcess.Chips)
                {
                    item.LastCell = null;
                }
            }
        }

        void BeginFrameFilled()
        {
            if(OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }
        }
    }
    #endregion
    #region FixedLock
    /// <summary>
    /// It has the same fields as CellStateLockParam and exists so CellStateFixedLock has its own
    /// parameter type.
    /// </summary>
    public class CellStateFixedLockParam : CellStateLockParam
    {
        public CellStateFixedLockParam(eCellLockType lockType, ICell lockByBonusCell)
            : base(lockType, lockByBonusCell)
        {
        }
    }

    /// <summary>
    /// FixedLock sets no handlers, so nothing runs per frame while a cell is in it; the state only
    /// marks the cell and keeps the parameter.
    /// </summary>
    public class CellStateFixedLock : CellStateAction<CellStateFixedLockParam>
    {
        public CellStateFixedLock(ICell ownerCell)
			: base(ownerCell)
        {
            State = eCellState.FixedLock;
        }
    }
    #endregion
    #region InFillEnd
    public class CellStateInFillEndParam : ICellStateParam
    {
    }

    public class CellStateInFillEnd : CellStateAction<CellStateInFillEndParam>
    {
		/// <summary>
		/// This is the frame at which InFillEnd was entered, so the cell stays in the state at
		/// least until the next frame.
		/// </summary>
		private int _enterInFillEndFrame;
		public CellStateInFillEnd(ICell ownerCell)
			: base(ownerCell)
        {
            State = eCellState.InFillEnd;
            Enter = EnterInFillEnd;
			BeginFrame = BeginFrameInFillEnd;
			EndFrame = EndFrameInFillEnd;
        }

        void EnterInFillEnd()
        {
			_enterInFillEndFrame = FrameSchedule.Inst.FrameCount;
			// An attached collector receives the cell as soon as its fall ends.
			if (OwnerCell.Collector != null)
            {
                OwnerCell.Collector.Collect(OwnerCell);
            }
        }
		void BeginFrameInFillEnd()
		{
		}
        //in this class, we should consider the case that there are some InFillEnd cell in the precell,
        //so this cell will not enter Filled state. But sometimes, maybe we should enter Filled state
        //because preCells may not cross match3 board;
        void EndFrameInFillEnd()
		{
            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            // result is true when the chips can keep moving. Either the straight next cell links
            // back to this cell, is not stable, is reachable and has no wall between, or the
            // portal target is not stable and is reachable. Because && binds tighter than ||,
            // these are two separate alternatives.
            bool result = OwnerCell.NextStraightCell != null && OwnerCell.NextStraightCell.PreStraightCell == OwnerCell && !OwnerCell.NextStraightCell.IsStable && !OwnerCell.NextStraightCell.HasFlag(eCellFlag.UnReachable)
                && !Cell.IsPreStraightCellBlockByWall(OwnerCell, OwnerCell.NextStraightCell)
				||OwnerCell.NextStraightPortalCell != null && !OwnerCell.NextStraightPortalCell.IsStable && !OwnerCell.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable);
			// A cell marked as end of chain stops continuing if either next cell is stable,
			// unreachable or a birth point, or, on the straight route, walled off, even when the
			// other route was open.
			if(result && OwnerCell.HasFlag(eCellFlag.MarkAsEndOfChain))
			{
				if(OwnerCell.NextStraightPortalCell != null && (OwnerCell.NextStraightPortalCell.IsStable || OwnerCell.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable)|| OwnerCell.NextStraightPortalCell.IsBirthPoint)
				  || (OwnerCell.NextStraightCell != null && (OwnerCell.NextStraightCell.IsStable || OwnerCell.NextStraightCell.HasFlag(eCellFlag.UnReachable)||OwnerCell.NextStraightCell.IsBirthPoint || Cell.IsPreStraightCellBlockByWall(OwnerCell, OwnerCell.NextStraightCell))))
				{
					result = false;
				}
			}
			// Settling only happens on a frame later than entry. For example, a cell that entered
			// at frame 100 does nothing at frame 100 even if result is false; at frame 101 it
			// resets its falling state and becomes Filled.
			if (!result && FrameSchedule.Inst.FrameCount > _enterInFillEndFrame)
			{
                OwnerCell.FallingProcess.ResetFallingState();
				OwnerCell.EnterState(eCellState.Filled);
			}
		}
    }
    #endregion
    #region InFilling
    public class CellStateInFillingParam : ICellStateParam
    {
        /// <summary>
        /// Path length in distance units, which FallingFromTo takes from FallingStraightLen or
        /// FallingDiagonalLen.
        /// </summary>
        public int Length;
    }

    public class CellStateInFilling : CellStateAction<CellStateInFillingParam>
    {
        public CellStateInFilling(ICell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.InFilling;
            Enter = EnterInFilling;
			BeginFrame = BeginFrameInFilling;
        }

        void EnterInFilling()
        {
            // The overshoot left from the previous segment becomes the starting distance, so a
            // chain of falls keeps moving without a pause.
            OwnerCell.FallingProcess.FallingDist = OwnerCell.FallingProcess.FallingOverDist;
            OwnerCell.FallingProcess.CompletedPercent = OwnerCell.FallingProcess.FallingDist / ((float)Param.Length);
        }

		void BeginFrameInFilling()
		{
            //compute falling dist
            int speed = OwnerCell.FallingProcess.Speed;
            int acceleration = 0;
            // Per-frame acceleration is the configured base plus any extra from the falling
            // process parameter.
            if (OwnerCell.FallingProcess.Param != null)
                acceleration = Match3Config.ChipFallingAccelerationPerFrame + OwnerCell.FallingProcess.Param.Acceleration;
            else
                acceleration = Match3Config.ChipFallingAccelerationPerFrame;
            speed += acceleration;
            // Speed is capped at ChipFallingMaxSpeed before it is stored.
            if (speed > Match3Config.ChipFallingMaxSpeed)
                speed = Match3Config.ChipFallingMaxSpeed;
            OwnerCell.FallingProcess.Speed = speed;
            // Distance for this frame is the speed scaled by ChipFallingSpeedDistFactor.
            int dist = speed * Match3Config.ChipFallingSpeedDistFactor;
            // Example: with Length 100, FallingDist 90 and dist 15, FallingOverDist becomes 5, the
            // fall completes and the cell enters InFillEnd; that 5 is the value EnterInFilling
            // reads as a starting distance.
            if (OwnerCell.FallingProcess.FallingDist + dist >= Param.Length)
            {
                ////overdist
                OwnerCell.FallingProcess.FallingOverDist = OwnerCell.FallingProcess.FallingDist + dist - Param.Length;
                OwnerCell.FallingProcess.IsCompleted = true;
                OwnerCell.EnterState(eCellState.InFillEnd);
            }
            else
            {
                OwnerCell.FallingProcess.FallingDist += dist;
            }

            // The percent is recomputed every frame, including the frame that completes the fall.
            OwnerCell.FallingProcess.CompletedPercent = OwnerCell.FallingProcess.FallingDist / ((float)Param.Length);
        }
    }
    #endregion
    #region JudgeFalling
    public class CellStateJudgeFallingParam : ICellStateParam
    {
        /// <summary>
        /// Frames to wait before deciding; a negative value makes the tick do nothing, so the cell
        /// stays until another state change moves it.
        /// </summary>
        public int LockFrame;
        public bool DestroyProtect;
    }

    public class CellStateJudgeFalling : CellStateAction<CellStateJudgeFallingParam>
    {
        public CellStateJudgeFalling(Cell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.JudgeFalling;
            TickFrame = TickFrameJudgeFalling;
            Enter = EnterJudgeFalling;
            Exit = ExitJudgeFalling;
        }
        private int _frameCount;

        /// <summary>
        /// The remaining countdown, which other code can read or reset.
        /// </summary>
        public int FrameCount
        {
            get { return _frameCount; }
            set { _frameCount = value; }
        }

        void EnterJudgeFalling()
        {
            _frameCount = Param.LockFrame;
            // DestroyLock is set for the whole stay and removed on exit, and both steps read the
            // same DestroyProtect.
            if (Param.DestroyProtect)
            {
                OwnerCell.SetFlag(eCellFlag.DestroyLock);
            }
        }


        void TickFrameJudgeFalling()
        {
            if (Param.LockFrame < 0)
                return;
            --_frameCount;
            // Example: LockFrame 3 counts down 2, 1, 0 and decides on the third tick; LockFrame 0
            // decides on the first tick, because the count drops to -1.
            if (_frameCount <= 0)
            {
                // Chips on the default layer mean the cell is occupied and becomes Filled;
                // otherwise it goes to Wait to pull new chips.
                if (OwnerCell.HasDefaultLayerChips)
                    OwnerCell.EnterState(eCellState.Filled);
                else
                {
                    OwnerCell.EnterState(eCellState.Wait);
                }
            }
        }

        void ExitJudgeFalling()
        {
            if (Param.DestroyProtect)
            {
                OwnerCell.RemoveFlag(eCellFlag.DestroyLock);
            }
        }
    }
    #endregion
    #region Lock
    public class CellStateLockParam : ICellStateParam
    {
        public eCellLockType LockType;
        public ICell LockByBonusCell;

        public CellStateLockParam(eCellLockType lockType, ICell lockByBonusCell)
        {
            LockType = lockType;
            LockByBonusCell = lockByBonusCell;
        }
    }

    /// <summary>
    /// Lock, like FixedLock, sets no handlers and only holds the lock type and the locking bonus
    /// cell.
    /// </summary>
    public class CellStateLock : CellStateAction<CellStateLockParam>
    {
        public CellStateLock(ICell ownerCell)
			: base(ownerCell)
        {
			State = eCellState.Lock;
        }
    }
    #endregion
    #region Pause
    public class CellStatePauseParam : ICellStateParam
    {
    }

    public class CellStatePause : CellStateAction<CellStatePauseParam>
    {
        public CellStatePause(ICell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.Pause;
            Enter = EnterPause;
            TickFrame = TickFramePause;
        }

        void EnterPause()
        {
        }

        /// <summary>
        /// Each frame, a paused cell checks whether it may leave Pause. With chips, it returns to
        /// Filled once it is reachable. Without chips, it returns to Wait as soon as any source is
        /// not paused, checking the same sources Wait uses, with walls excluded.
        /// </summary>
        void TickFramePause()
        {
            if (OwnerCell.HasDefaultLayerChips)
            {
                if(!OwnerCell.HasFlag(eCellFlag.UnReachable))
                {
                    OwnerCell.EnterState(eCellState.Filled);
                }
            }
            else if (!OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                bool havePre = false;
                // A paused portal source does not end the search; the else-if chain falls through
                // to the straight cell, then to the other pre cells.
                if (OwnerCell.PreStraightPortalCell != null && OwnerCell.PreStraightPortalCell.State != eCellState.Pause)
                {
                    havePre = true;
                }
                else if (OwnerCell.PreStraightCell != null && OwnerCell.PreStraightCell.State != eCellState.Pause
                    && !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreStraightCell, OwnerCell))
                {
                    havePre = true;
                }
                else
                {
                    for (int i = 0; i < OwnerCell.PreCells.Count; i++)
                    {
                        if (OwnerCell.PreCells[i].State != eCellState.Pause && !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreCells[i], OwnerCell))
                        {
                            havePre = true;
                            break;
                        }
                    }
                    if (!havePre)
                    {
                        // Diagonal sources are checked only when no straight pre cell is active.
                        for (int i = 0; i < OwnerCell.PreDiagonalCells.Count; i++)
                        {
                            if (OwnerCell.PreDiagonalCells[i].State != eCellState.Pause && !Cell.IsPreDiagonalCellBlockByWall(OwnerCell.PreDiagonalCells[i], OwnerCell))
                            {
                                havePre = true;
                                break;
                            }
                        }
                    }
                }
                //所有的渠道判断都已经结束，可以进行填充
                if (havePre)
                {
                    OwnerCell.EnterState(eCellState.Wait);
                }
            }
        }
    }
    #endregion
    #region SpawnBonus
    public class CellStateSpawnBonusParam : ICellStateParam
    {
        public EBonusType BonusType;
    }

    public class CellStateSpawnBonus : CellStateAction<CellStateSpawnBonusParam>
    {
        public CellStateSpawnBonus(Cell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.SpawnBonus;
            Enter = EnterSpawnBonus;
            TickFrame = TickFrameInMatching;
            Exit = ExitSpawnBonus;
        }

        //bonus生成帧数，
        private int _spawnFrame;

        void EnterSpawnBonus()
        {
            // The countdown is loaded on entry, and the tick decides on the frame it reaches zero.
            _spawnFrame = Match3Config.CellSpawnBonusFrame;

            // When the bonus type has chip data, any destroyable chip is destroyed with a
            // SpawnBonus request, and the bonus chip is spawned in its group if no chip of that
            // group remains.
            PBChip chipData = LevelController.GetChipData(Param.BonusType);
            if(chipData != null)
            {
                if (OwnerCell.FirstDestroyableChip != null)
                {
                    OwnerCell.Destroy(new CellDestroyParam(eCellDestroyType.SpawnBonus));
                }

                var chip = OwnerCell.GetChip(chipData.group_index);
                if (chip == null)
                {
                    chip = OwnerCell.SpawnChip(chipData, 1, eSpawnType.CombineToBonus);
                }
            }
            // DestroyLock is held for the whole spawn and released in ExitSpawnBonus, even when no
            // chip data was found.
            OwnerCell.SetFlag(eCellFlag.DestroyLock);
        }

        void TickFrameInMatching()
        {
            --_spawnFrame;
            if (_spawnFrame <= 0)
            {
                if (OwnerCell.HasDefaultLayerChips)
                {
                    OwnerCell.EnterState(eCellState.Filled);
                    // During settlement, the new bonus is triggered right after the cell returns
                    // to Filled.
                    if (SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement)
                        SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.TriggerBonus(OwnerCell.Pos);
                }
                else
                {
                    OwnerCell.EnterState(eCellState.Wait);
                }
            }
        }

        void ExitSpawnBonus()
        {
            OwnerCell.RemoveFlag(eCellFlag.DestroyLock);
        }
    }
    #endregion
    #region Swap
    public class CellStateSwapParam : ICellStateParam
    {
        /// <summary>
        /// Supplied by whoever starts the swap; the state only forwards each tick to it.
        /// </summary>
        public Action TickFrame;
    }

    public class CellStateSwap : CellStateAction<CellStateSwapParam>
    {
        public CellStateSwap(ICell ownerCell)
			: base(ownerCell)
		{
            State = eCellState.Swap;
            TickFrame = TickFrameSwap;
        }

        void TickFrameSwap()
        {
            if (Param.TickFrame != null)
            {
                Param.TickFrame.Invoke();
            }
        }
    }
    #endregion
    #region Wait
    public class CellStateWaitParam : ICellStateParam
    {
    }

    public class CellStateWait : CellStateAction<CellStateWaitParam>
    {
        public CellStateWait(ICell ownerCell)
            : base(ownerCell)
        {
            State = eCellState.Wait;
            Enter = EnterWait;
            BeginFrame = BeginFrameWait;
            TickFrame = TickFrameWait;
			_lockFrame = 0;
        }

        /// <summary>
        /// Reused between ticks and cleared before each fill.
        /// </summary>
        private List<ICell> _couldFallingDialognalCells = new List<ICell>();
        private int _lockFrame;

        void EnterWait()
        {
			if(OwnerCell.PreState == eCellState.Filled)
			{
				// A cell that just left Filled waits CellStateFilledToWaitLockFrame ticks before
				// pulling chips; coming from any other state, it may pull on its first tick.
				_lockFrame = Match3Config.CellStateFilledToWaitLockFrame;
			}
			else
			{
				_lockFrame = 0;
			}
        }

        void BeginFrameWait()
        {
            if (OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }
        }

        void TickFrameWait()
        {
            // Birth points, unreachable cells, and cells with falling disabled or locked never
            // pull chips here.
            if (OwnerCell.IsBirthPoint || OwnerCell.HasFlag(eCellFlag.UnReachable) || !OwnerCell.IsEnableFalling || OwnerCell.LockFalling)
                return;

			// Example: a lock of 3 returns on the first two ticks (2, then 1) and goes on to pull
			// on the third tick, when it reaches 0.
			if(_lockFrame > 0)
			{
				--_lockFrame;
				if(_lockFrame > 0)
				{
					return;
				}
			}

            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

            //portal
            if (OwnerCell.PreStraightPortalCell != null && OwnerCell.PreStraightPortalCell.State != eCellState.Pause)
            {
                if (OwnerCell.PreStraightPortalCell.IsPreparedFalling)
                    FallingFromTo(OwnerCell.PreStraightPortalCell, OwnerCell, false);
                return;
            }
            /***************************************/
            //方式1:先进行直线渠道判断，
            if (OwnerCell.PreStraightCell != null && OwnerCell.PreStraightCell.State != eCellState.Pause 
                && !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreStraightCell, OwnerCell))
            {
                if (OwnerCell.PreStraightCell.IsPreparedFalling)
                    FallingFromTo(OwnerCell.PreStraightCell, OwnerCell, false);
                return;
            }
            bool flag = false;
            
            // These are the pre cells that are neither paused nor walled off.
            ICell[] arrays = OwnerCell.PreCells.Where(c => c.State != eCellState.Pause && !Cell.IsPreStraightCellBlockByWall(c, OwnerCell)).ToArray();
            //方式2:然后进行调任务，将方式2中优先级最低的选项放在后面
            if (arrays.Length > 0)
            {
                var freePreCells = arrays.Where(c => c.IsPreparedFalling).ToArray();
                if (freePreCells.Length > 0)
                {
                    // One ready pre cell is chosen at random with the level's Random generator.
                    uint index = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)freePreCells.Length);
                    var preCell = freePreCells[index];
                    FallingFromTo(preCell, OwnerCell, false);
                    return;
                }
                else
                {
                    // Active pre cells exist but none is ready yet, so the cell waits for them
                    // instead of falling diagonally.
                    flag = true;
                }
            }

            if (flag)
                return;

            //方式3:不符合前两种方式，并且diagCells大于0，意味着可以填充，应该randomrefresh，但是按照游戏的规则，应该不会进入这个分支
            //方式4:diagCell为零，则判断为不能填充，此时直接跳转到pause状态
            if (OwnerCell.PreDiagonalCells.Count > 0)
            {
                //方式3和4
                ICell[] diagonals = OwnerCell.PreDiagonalCells.Where(c => c.State != eCellState.Pause && !Cell.IsPreDiagonalCellBlockByWall(c, OwnerCell)).ToArray();
                //方式3:
                if (diagonals.Length > 0)
                {
                    _couldFallingDialognalCells.Clear();
                    for (int i = 0; i < diagonals.Length; i++)
                    {
                        var diagonal = diagonals[i];
                        if (!diagonal.IsPreparedFalling)
                            continue;
                        // A diagonal source gives chips sideways only when it cannot drop them
                        // straight down or through its portal, so straight falls win over diagonal
                        // ones.
                        if (diagonal.NextStraightCell != null && !diagonal.NextStraightCell.IsStable && !diagonal.NextStraightCell.HasFlag(eCellFlag.UnReachable) 
                            && !Cell.IsPreStraightCellBlockByWall(diagonal, diagonal.NextStraightCell))
                            continue;
                        if (diagonal.NextStraightPortalCell != null && !diagonal.NextStraightPortalCell.IsStable && !diagonal.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable))
                            continue;
                        _couldFallingDialognalCells.Add(diagonal);
                    }
                    // If no diagonal source qualifies this tick, the cell stays in Wait and tries
                    // again on the next tick.
                    if (_couldFallingDialognalCells.Count > 0)
                    {
                        uint random = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)_couldFallingDialognalCells.Count);
                        var fallingCell = _couldFallingDialognalCells[(int)random];
                        FallingFromTo(fallingCell, OwnerCell, true);
                    }

                }
                //方式4:
                else
                {
                    // Every diagonal source is paused or walled off, so the cell pauses;
                    // TickFramePause sends it back to Wait when a source becomes active.
                    OwnerCell.EnterState(eCellState.Pause);
                }
            }
            else
            {
                // With no diagonal sources and no active straight or pre cell, the cell has no way
                // to fill and pauses.
                OwnerCell.EnterState(eCellState.Pause);
                return;
            }
        }

        /// <summary>
        /// Moves fromCell's falling chips into toCell and hands over the falling progress. It then
        /// sets fromCell to Wait so it can refill and puts toCell into InFilling with a straight or
        /// diagonal path length. Last, it raises the drop event with the moved chips.
        /// </summary>
        void FallingFromTo(ICell fromCell, ICell toCell, bool diagonal)
        {
            // Nothing happens if the source has no falling process or no falling chips.
            if (fromCell.FallingProcess == null || !fromCell.FallingProcess.HasChips)
                return;
            //falling from fromCell To toCell
            var fromDropChips = fromCell.FallingProcess.Chips;
            //save the drop chips
            foreach (var item in fromDropChips)
            {
                fromCell.RemoveChip(item);
                toCell.AddChip(item);
            }
            toCell.FallingProcess.FallingFrom(fromCell.FallingProcess, diagonal);
            // Chips that start from a resting Filled cell begin at the base falling speed instead
            // of any carried-over speed.
            if (fromCell.State == eCellState.Filled)
            {
                toCell.FallingProcess.Speed = Match3Config.ChipFallingSpeed;
            }

            //state transition from sourceCell to targetCell
            fromCell.EnterState(eCellState.Wait);
            toCell.EnterState(eCellState.InFilling, new CellStateInFillingParam() { Length = diagonal ? Match3Config.FallingDiagonalLen : Match3Config.FallingStraightLen });

            //广播CellChipDrop
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDrop(toCell, toCell.FallingProcess.Chips, FrameSchedule.Inst.FrameCount, 1, toCell.FallingProcess);
        }
    }
    #endregion
}
