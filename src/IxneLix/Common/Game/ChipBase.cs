/*
 * Default chip on a board cell. Its behaviour flags are read from the chip data, and it carries a
 * grade and damage handling. Destroy is the entry point: it checks the protection windows of the
 * hit sub-cell, stamps new windows, then calls OnDamage. OnDamage lowers the grade or marks the
 * chip destroyed, raises delegate events and lets the cell handle the loss. The configured destroy
 * score is added once the chip is gone. Protection state is kept per sub-cell of a width-by-height
 * footprint whose origin is Cell.Pos. The two neighbour helpers pass damage on to the four
 * adjacent cells.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipBase : PBDataHandler<PBChip>, ICellChip, ILinkedListNode<ICellChip>, ILevelListener
    {
        /// <summary>
        /// Footprint size in cells. The protection arrays are indexed [x offset, y offset] from
        /// Cell.Pos, so a 2x1 chip uses [0,0] and [1,0].
        /// </summary>
        protected int _width;
        protected int _height;

        /// <summary>
        /// records the step when the chip was last damaged
        /// </summary>
        protected int[,] _lastDestroyStep;

        /// <summary>
        /// records how long the chip has been protected for generation since spawned
        /// </summary>
        protected int[,] _generateProtectEndFrame;

        /// <summary>
        /// records how long the chip has been protected since destroyed
        /// </summary>
        protected int[,] _damageProtectEndFrame;

        /// <summary>
        /// records how long the chip has been protected from kite flight damage
        /// </summary>
        protected int _damageByFlightProtectEndFrame;

        /// <summary>
        /// These select which checks DamageProtectedFor and Destroy apply. The base turns on only
        /// global and flight protection; the bonus and colour chips also turn on generation
        /// protection.
        /// </summary>
        protected bool _useStepDamageProtect;
        protected bool _useGenerateDamageProtect;
        protected bool _useGlobalDamageProtect;
        protected bool _useFlightTargetProtect;

        private ICell _cell;

        public ChipBase(PBChip data, int grade) : this(data, grade, 1, 1)
        {
        }

        public ChipBase(PBChip data, int grade, int width, int height) : base(data)
        {
            // Setting Cell also calls the virtual OnAddToCell with null. A subclass override
            // therefore runs before the subclass constructor body.
            this.Cell = null;
            this.LastCell = null;
            this.Grade = grade;
            _width = width;
            _height = height;
            Destroyed = false;

            _useStepDamageProtect = false;
            _useGenerateDamageProtect = false;
            _useGlobalDamageProtect = true;
            // All arrays start at zero, so at construction the generation and global windows are
            // already over.
            _lastDestroyStep = new int[_width, _height];
            _generateProtectEndFrame = new int[_width, _height];
            _damageProtectEndFrame = new int[_width, _height];
            _damageByFlightProtectEndFrame = 0;
            _useFlightTargetProtect = true;
        }

        public int Width => _width;
        public int Height => _height;
        public bool UseStepDamageProtect => _useStepDamageProtect;
        public bool UseGenerateDamageProtect => _useGenerateDamageProtect;
        public bool UseGlobalDamageProtect => _useGlobalDamageProtect;
        public bool UseFlightTargetProtect => _useFlightTargetProtect;

        public uint ChipId
        {
            get { return Data.chip_id; }
        }

        public EChipType ChipType
        {
            get { return Data.chip_type; }
        }

        public EColor Color
        {
            get { return Data.color; }
        }

        public ICell LastCell { get; set; }

        public ICell Cell
        {
            get { return _cell; }
            // Every assignment, including null, calls OnAddToCell with the new value. The setter
            // never calls OnRemoveFromCell.
            set
            {
                _cell = value;
                OnAddToCell(value);
            }
        }

        public ICell[] AdditionalCells { get; set; }

        /// <summary>
        /// When Data.properties is null, these flags fall back to fixed defaults. Interaction,
        /// falling, matching, match blocking, bonus damage, hammer damage and reshuffle default to
        /// true; all the others default to false.
        /// </summary>
        public virtual bool CouldInteractive
        {
            get { return Data.properties == null ? true : Data.properties.interactive; }
        }

        public virtual bool CouldBlockSwap
        {
            get { return Data.properties == null ? false : Data.properties.block_swap; }
        }

        public virtual bool NeedAutoFilling
        {
            get { return Data.properties == null ? false : Data.properties.auto_filling; }
        }

        public virtual bool CouldBlockMove
        {
            get { return Data.properties == null ? false : Data.properties.block_move; }
        }

        public virtual bool CouldFalling
        {
            get { return Data.properties == null ? true : Data.properties.falling; }
        }

        /// <summary>
        /// CouldMatch is read from the colored property rather than a separate match flag.
        /// </summary>
        public virtual bool CouldMatch
        {
            get { return Data.properties == null ? true : Data.properties.colored; }
        }

        public virtual bool CouldBlockMatch
        {
            get { return Data.properties == null ? true : Data.properties.block_match; }
        }

        public virtual bool CouldDestroyByMatch
        {
            get { return Data.properties == null ? false : Data.properties.match_damage; }
        }

        public virtual bool CouldDestroyByBonusSpread
        {
            get { return Data.properties == null ? false : Data.properties.wind_damage; }
        }

        public virtual bool CouldDestroyByBonus
        {
            get { return Data.properties == null ? true : Data.properties.explosion_damage; }
        }

        public virtual bool CouldDestroyByHammer
        {
            get { return Data.properties == null ? true : Data.properties.hummer_damage; }
        }

        public virtual bool CouldReshulffle
        {
            get { return Data.properties == null ? true : Data.properties.reshulffle; }
        }

        /// <summary>
        /// Remaining hit count for multi-grade chips. OnDamage lowers it by one per hit and treats
        /// any value below zero as destroyed.
        /// </summary>
        public int Grade { get; protected set; }

        public virtual bool MultiGrade
        {
            get { return Data.properties != null && Data.properties.multigrades; }
        }

        public bool CouldBlockDamageUnder
        {
            get { return Data.properties == null ? false : Data.properties.block_damage_u; }
        }

        public bool CouldBlockDamageThrough
        {
            get { return Data.properties == null ? false : Data.properties.block_damage_t; }
        }

        public bool CouldBlockRainbowSelect
        {
            get { return Data.properties == null ? false : Data.properties.block_rainbow_select; }
        }

        public bool Destroyed { get; protected set; }

        public LinkedListNode<ICellChip> Node { get; set; }
        public LinkedListNode<ICellChip> NodeEx { get; set; }

        public virtual void Setup()
        {
        }

        public virtual void OnSpawn()
        {
            CheckEnterGenerateDamageProtect();
        }

        /// <summary>
        /// Exposure restarts the generation window the same way a spawn does.
        /// </summary>
        public void OnExposure()
        {
            CheckEnterGenerateDamageProtect();
        }

        /// <summary>
        /// Example: with ChipGenerateProtectFrame at 10 and the current frame at 100, every
        /// sub-cell stays generation-protected through frame 109.
        /// </summary>
        private void CheckEnterGenerateDamageProtect()
        {
            if (_useGenerateDamageProtect)
            {
                for (int i = 0; i < _generateProtectEndFrame.GetLength(0); ++i)
                    for (int j = 0; j < _generateProtectEndFrame.GetLength(1); ++j)
                        _generateProtectEndFrame[i, j] = FrameSchedule.Inst.FrameCount +
                                                         Match3Config.ChipGenerateProtectFrame;
            }
        }

        /// <summary>
        /// Returns true when the hit must be ignored, and a cell outside the footprint always is.
        /// With a trigger list whose last trigger is KiteFly, or with forKiteFly set, and flight
        /// protection on, only the flight window decides. Otherwise the checks run in this order:
        /// already damaged by this trigger source, same remaining step, generation window plus the
        /// trigger's extra frames, then the global window.
        /// </summary>
        public virtual bool DamageProtectedFor(ICell cell, BonusTriggerList triggerList = null,
            bool forKiteFly = false)
        {
            // Offset of the hit cell from the chip's origin. Example: origin (3,4) and hit (4,4)
            // on a 2x2 chip give (1,0).
            int relativeX = cell.Pos.X - this.Cell.Pos.X;
            int relativeY = cell.Pos.Y - this.Cell.Pos.Y;
            if (relativeX < 0 || relativeX >= _width || relativeY < 0 || relativeY >= _height)
            {
                return true;
            }

            int frame = FrameSchedule.Inst.FrameCount;
            if (triggerList != null)
            {
                if (triggerList.LastTriggerType == eBonusTriggerType.KiteFly || forKiteFly)
                {
                    if (_useFlightTargetProtect)
                    {
                        if (frame < _damageByFlightProtectEndFrame)
                        {
                            return true;
                        }

                        return false;
                    }
                }
            }

            // A trigger chain that has already damaged this sub-cell is blocked, unless the list
            // asks to ignore protection once. Kite-fly triggers skip this test.
            if (triggerList != null && !triggerList.IngoreDestroyProtectOnce &&
                triggerList.LastTriggerType != eBonusTriggerType.KiteFly &&
                triggerList.SourceList.HasDamagedChip(this, relativeX, relativeY))
            {
                return true;
            }

            if (_useStepDamageProtect)
            {
                // A second hit on the same sub-cell is blocked while LeftSteps still equals the
                // value Destroy recorded.
                int step = (int) SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
                if (_lastDestroyStep[relativeX, relativeY] == step)
                {
                    return true;
                }
            }

            if (_useGenerateDamageProtect)
            {
                // The trigger list can lengthen the generation window for its own hits. Example:
                // end frame 110 plus 5 extra frames blocks those hits until frame 114.
                int extend = (triggerList != null ? triggerList.AdditionalDamageProtectFrame : 0);
                if (frame < _generateProtectEndFrame[relativeX, relativeY] + extend)
                {
                    return true;
                }
            }

            if (_useGlobalDamageProtect && frame < _damageProtectEndFrame[relativeX, relativeY])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies one hit, returning 0 at once when the grade is already negative. Goal collection
        /// runs first when requested, even if the hit only lowers the grade. A multi-grade chip
        /// loses one grade and is destroyed only when the grade drops below zero, so a grade-1 chip
        /// takes two hits. Every other chip is destroyed on the first hit.
        /// </summary>
        protected virtual int OnDamage(ICellDestroyParam param, BonusTriggerList triggerList = null,
            ICell fromCell = null)
        {
            if (Grade < 0)
            {
                return 0;
            }

            int ret = 0;
            if (param.Collect)
            {
                param.Collected = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.Collect(this, param);
            }

            if (MultiGrade)
            {
                Grade--;
                if (Grade < 0)
                {
                    Destroyed = true;
                }
                else
                {
                    //grade minus
                    if (Cell != null)
                    {
                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipMinusGrade(Cell, this, param);
                    }
                }
            }
            else
            {
                Destroyed = true;
            }

            if (Destroyed)
            {
                // Every cell the chip covers, the main cell and each AdditionalCells entry, enters
                // JudgeFalling with the same lock frame and destroy-protect settings.
                var tempCell = Cell;
                tempCell?.EnterState(eCellState.JudgeFalling, new CellStateJudgeFallingParam()
                {
                    LockFrame = param.LockFrame,
                    DestroyProtect = param.CellDestroyProtect
                });
                if (AdditionalCells != null)
                {
                    for (int i = 0; i < AdditionalCells.Length; ++i)
                    {
                        var additionalCells = AdditionalCells[i];
                        additionalCells.EnterState(eCellState.JudgeFalling, new CellStateJudgeFallingParam()
                        {
                            LockFrame = param.LockFrame,
                            DestroyProtect = param.CellDestroyProtect
                        });
                    }
                }

                // The score comes from the cell's own handling of the loss. It stays 0 when the
                // chip has no cell.
                ICell tempFromCell = fromCell == null ? Cell : fromCell;
                if (Cell != null)
                {
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(Cell, this, param);
                    ret += Cell.OnCellChipDestroyed(param, this, triggerList, tempFromCell);
                }
            }

            return ret;
        }

        public virtual void OnDestroyed(ICellDestroyParam param)
        {
        }

        /// <summary>
        /// Already destroyed chips, and hits with no source cell, score 0. When ChipDestroyProtect
        /// is set, a protected hit is dropped; otherwise new windows are stamped for that sub-cell
        /// before OnDamage. That makes a repeat hit from the same chain, or one inside a window,
        /// get ignored.
        /// </summary>
        public virtual int Destroy(ICellDestroyParam param, BonusTriggerList triggerList = null,
            ICell fromCell = null)
        {
            if (Destroyed)
            {
                return 0;
            }

            ICell tempFromCell = fromCell == null ? Cell : fromCell;
            if (tempFromCell == null)
            {
                return 0;
            }

            if (param.ChipDestroyProtect)
            {
                if (DamageProtectedFor(tempFromCell, triggerList))
                {
                    return 0;
                }

                int relativeX = tempFromCell.Pos.X - this.Cell.Pos.X;
                int relativeY = tempFromCell.Pos.Y - this.Cell.Pos.Y;
                if (relativeX < 0 || relativeX >= _width || relativeY < 0 || relativeY >= _height)
                {
                    return 0;
                }

                int frame = FrameSchedule.Inst.FrameCount;
                if (triggerList != null)
                {
                    // Recording the chip in the source list protects it from later hits of the
                    // same chain. The one-time ignore flag is cleared so it covers a single hit
                    // only.
                    triggerList.IngoreDestroyProtectOnce = false;
                    triggerList.SourceList.AddDamagedChip(this, relativeX, relativeY);
                    if (triggerList.LastTriggerType == eBonusTriggerType.KiteFly && _useFlightTargetProtect)
                    {
                        // Example: at frame 200 with ChipDamageByFlightProtectFrame at 30, further
                        // kite-fly damage is blocked until frame 229.
                        _damageByFlightProtectEndFrame = frame + Match3Config.ChipDamageByFlightProtectFrame;
                    }
                }

                if (_useStepDamageProtect)
                {
                    _lastDestroyStep[relativeX, relativeY] =
                        (int) SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
                }

                if (_useGenerateDamageProtect)
                {
                    // A hit restarts the generation window, just as a spawn does.
                    _generateProtectEndFrame[relativeX, relativeY] = frame + Match3Config.ChipGenerateProtectFrame;
                }

                if (_useGlobalDamageProtect)
                {
                    _damageProtectEndFrame[relativeX, relativeY] = frame + Match3Config.ChipDamageProtectFrame;
                }
            }

            int score = OnDamage(param, triggerList, fromCell);

            if (Destroyed)
            {
                int chipScore;
                // TryGetValue leaves chipScore at 0 for chip ids without a configured score, so
                // only the damage score is returned.
                Match3Config.DestroyChipScores.TryGetValue(Data.chip_id, out chipScore);
                score += chipScore;
            }

            return score;
        }

        /// <summary>
        /// Sends a MatchingSpread destroy to the left, up, right and down neighbours of fromCell,
        /// and sums their scores. A neighbour is skipped when it is missing, has no destroyable
        /// chip, has this chip first, or its first chip takes no match damage.
        /// </summary>
        public int DestroyNeighbourCellsMatch(BonusTriggerList triggerList, ICell fromCell)
        {
            int score = 0;
            Cell c = fromCell.Container.GetCell(fromCell.Pos.Left);
            if (c != null && c.FirstDestroyableChip != null && c.FirstDestroyableChip != this &&
                c.FirstDestroyableChip.CouldDestroyByMatch)
            {
                score += c.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell u = fromCell.Container.GetCell(fromCell.Pos.Up);
            if (u != null && u.FirstDestroyableChip != null && u.FirstDestroyableChip != this &&
                u.FirstDestroyableChip.CouldDestroyByMatch)
            {
                score += u.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell r = fromCell.Container.GetCell(fromCell.Pos.Right);
            if (r != null && r.FirstDestroyableChip != null && r.FirstDestroyableChip != this &&
                r.FirstDestroyableChip.CouldDestroyByMatch)
            {
                score += r.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell d = fromCell.Container.GetCell(fromCell.Pos.Down);
            if (d != null && d.FirstDestroyableChip != null && d.FirstDestroyableChip != this &&
                d.FirstDestroyableChip.CouldDestroyByMatch)
            {
                score += d.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            return score;
        }

        /// <summary>
        /// Same walk as DestroyNeighbourCellsMatch, but filtered by CouldDestroyByBonusSpread. The
        /// destroy type sent is still MatchingSpread.
        /// </summary>
        public int DestroyNeighbourCellsSpread(BonusTriggerList triggerList, ICell fromCell)
        {
            int score = 0;

            Cell c = fromCell.Container.GetCell(fromCell.Pos.Left);
            if (c != null && c.FirstDestroyableChip != null && c.FirstDestroyableChip != this &&
                c.FirstDestroyableChip.CouldDestroyByBonusSpread)
            {
                score += c.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell u = fromCell.Container.GetCell(fromCell.Pos.Up);
            if (u != null && u.FirstDestroyableChip != null && u.FirstDestroyableChip != this &&
                u.FirstDestroyableChip.CouldDestroyByBonusSpread)
            {
                score += u.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell r = fromCell.Container.GetCell(fromCell.Pos.Right);
            if (r != null && r.FirstDestroyableChip != null && r.FirstDestroyableChip != this &&
                r.FirstDestroyableChip.CouldDestroyByBonusSpread)
            {
                score += r.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            Cell d = fromCell.Container.GetCell(fromCell.Pos.Down);
            if (d != null && d.FirstDestroyableChip != null && d.FirstDestroyableChip != this &&
                d.FirstDestroyableChip.CouldDestroyByBonusSpread)
            {
                score += d.Destroy(new CellDestroyParam(eCellDestroyType.MatchingSpread), triggerList);
            }

            return score;
        }

        /// <summary>
        /// Among these empty hooks only OnAddToCell is virtual; the Cell setter calls it.
        /// </summary>
        public virtual void OnAddToCell(ICell cell)
        {
        }

        public void OnRemoveFromCell(ICell cell)
        {
        }

        public void OnCellStateChange(eCellState state)
        {
        }

        public void Tick()
        {
        }

        public void Start()
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Explicit interface member that hands ICellChip callers the PBChip held by the base data
        /// handler.
        /// </summary>
        PBChip ICellChip.Data
        {
            get { return base.Data; }
        }
    }
}
