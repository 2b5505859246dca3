/*
 * Spawns new chips into a board cell on a frame timer. Setup registers the point with the chess
 * board, Start hooks Tick into the frame schedule and Stop removes it. While the cell waits and
 * may fall, each Tick counts down an interval. When the count reaches zero, a chip is picked from
 * the level's birth-point setting, added to the cell and sent falling in. OnCellStateChange rearms
 * the countdown when the cell waits and clears acceleration when it fills.
 */
using System;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class BirthPoint : LevelListenerBindPBData<PBBirthPattern>, ICellFallingParam
    {
        public ICell Cell { get; set; }

        public Position StartPos
        {
            get
            {
                return Cell.Pos;
            }
        }
        
        /// <summary>
        /// Rises by a fixed step with each spawn, up to a cap, and returns to 0 when the cell
        /// becomes Filled. This object is passed to AddChip as the falling parameter, so this value
        /// travels with it.
        /// </summary>
        public int Acceleration { get; private set; }
        
        /// <summary>
        /// Copy of the pattern used for random picks. ChangeEndingDropSetting overwrites its id and
        /// type without touching Data.
        /// </summary>
        private PBBirthPattern _cachedSetting;
        private int _spawnDeltaFrameCount;
        private int _continuousSpawnCount;
        private IFrameActionIndex _frameActionIndex;
        private bool _ending;
        private int _generated;

        public BirthPoint(PBBirthPattern data) : base(data)
        {
            // The countdown starts full, so the first spawn waits a whole interval.
            _spawnDeltaFrameCount = Match3Config.ChipSpawnDeltaFrame;
            _frameActionIndex = null;
            _continuousSpawnCount = 0;
            _cachedSetting = new PBBirthPattern();
            _cachedSetting.pattern_id = Data.pattern_id;
            _cachedSetting.pattern_type = Data.pattern_type;
            _cachedSetting.link = data.link;
            _ending = false;
        }

        public override void Setup()
        {
            SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.BirthPoints.Add(this);
        }

        /// <summary>
        /// Switches later spawns to pattern 0 of type CT_BirthPoint and sets the ending flag that
        /// is passed to the random pick.
        /// </summary>
        public void ChangeEndingDropSetting()
        {
            _cachedSetting.pattern_id = 0;
            _cachedSetting.pattern_type = EChipType.CT_BirthPoint;
            _ending = true;
        }

        public override void Start()
        {
            _frameActionIndex = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.BirthPoint, Tick);
        }

        public override void Stop()
        {
            FrameSchedule.Inst.RemoveAction(_frameActionIndex);
        }

        //间隔一定帧生产一个块
        public void Tick()
        {
            // Ticks where the cell is not waiting, or where falling is disabled or locked, return
            // before the countdown, so they do not count toward the interval.
            if (Cell.State != eCellState.Wait)
            {
                return;
            }

            if (!Cell.IsEnableFalling || Cell.LockFalling)
            {
                return;
            }

            // Example: with ChipSpawnDeltaFrame at 5, a chip spawns on the fifth counted Tick and
            // the count is then rearmed to 5.
            _spawnDeltaFrameCount--;
            if (_spawnDeltaFrameCount == 0)
            {
                _spawnDeltaFrameCount = Match3Config.ChipSpawnDeltaFrame;
                Acceleration += Match3Config.ChipSpawnAccelerationAdditive;
                if (Acceleration > Match3Config.ChipSpawnAccelerationMaxAdditive)
                {
                    Acceleration = Match3Config.ChipSpawnAccelerationMaxAdditive;
                }

                _continuousSpawnCount += 1;
                Level level = SingletonDestroyOnLoad<LevelController>.Inst.Level;
                // The callback gives each candidate id its current count on the board. A goal
                // target that is already collected gets Int32.MaxValue instead, which feeds the
                // pick the largest possible count for it.
                var result = level.birthPointSetting.RandAnDroppedElement(_cachedSetting, x =>
                {
                    if (level.LevelGoal.IsCollected(x))
                    {
                        PBChip tempPbData = LevelController.GetChipData(x);
                        if (tempPbData.properties.target)
                        {
                            //如果是目标块 需要减少后面刷块数
                            return Int32.MaxValue;
                        }
                    }

                    return level.ChessBoard.GetChipCount(x);
                }, _ending);

                PBChip data = LevelController.GetChipData(result.id);
                // An unknown id, or a factory that returns null, skips this spawn. The countdown,
                // acceleration and run count have already advanced by then.
                if (data != null)
                {
                    ICellChip cellChip = ChipFactory.New(data, (int) result.grade);
                    if (cellChip != null)
                    {
                        Cell.AddChip(cellChip, this);
                        Cell.FallingProcess.ResetFallingState();
                        Cell.FallingProcess.Speed = Match3Config.ChipFallingSpeed;
                        // The cell goes straight into filling over a fixed straight length, after
                        // its falling state was reset and its speed set to ChipFallingSpeed.
                        Cell.EnterState(eCellState.InFilling,
                            new CellStateInFillingParam() {Length = Match3Config.FallingStraightLen});
                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawnFromBirthPoint(Cell, cellChip, Cell.FallingProcess);
                        _generated++;
              
                        //when the generated chip is colorful, we randomly generate a next chip
                        if (cellChip.ChipType == EChipType.CT_Color)
                        {
                            // The number of recycle chips already on the board goes to
                            // RandRecycle. An id of 0 means no extra chip; any other id adds that
                            // chip to the same cell and raises its own spawn event.
                            uint recycleCount = level.ChessBoard.GetChipCount(EChipType.CT_Recycle);
                            uint id = level.birthPointSetting.RandRecycle(recycleCount);
                            if (id > 0)
                            {
                                PBChip dataRecycle = LevelController.GetChipData(id);
                                ICellChip chipRecycle = ChipFactory.New(dataRecycle, 0);
                                Cell.AddChip(chipRecycle, this);
                                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawnFromBirthPoint(Cell, chipRecycle, Cell.FallingProcess);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entering Wait rearms the full interval. Entering Filled clears the run count and
        /// acceleration, so the next run starts from zero acceleration.
        /// </summary>
        public void OnCellStateChange(eCellState state)
        {
            if (state == eCellState.Wait)
            {
                _spawnDeltaFrameCount = Match3Config.ChipSpawnDeltaFrame;
            }
            else if(state == eCellState.Filled)
            {
                _continuousSpawnCount = 0;
                Acceleration = 0;
            }
        }
    }
}
