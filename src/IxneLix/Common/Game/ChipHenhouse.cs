/*
 * A henhouse is an obstacle that fills up as it takes damage and then spawns chips. Each hit
 * raises Grade by one until it reaches _maxGrade. Once it is full, the next OnSwapSuccess or
 * OnCheckObstaclesEnter event resets Grade to 0 and places the chips from its birth pattern on
 * random cells that hold a single plain color chip. Each chosen cell is locked against falling,
 * swapping and matching for HenhouseSpawnFrame frames while the spawn is shown, and then its color
 * chip is replaced.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using System.Collections.Generic;
    using System;

    public class ChipHenhouse : ChipBase
    {
        /// <summary>
        /// The highest grade, one less than the number of grade resources: 4 resources give grades
        /// 0 to 3.
        /// </summary>
        private int _maxGrade;
        private List<PBChipInfo> _birthChips;

        public ChipHenhouse(PBChip data, int grade, uint patternId) : base(data, grade)
        {
            _maxGrade = Data.grade_resource.Count - 1;

            InitBirthChips(patternId);

            LevelLogicDelegate.Inst.OnCheckObstaclesEnter += OnCheckObstaclesEnter;
            LevelLogicDelegate.Inst.OnSwapSuccess += OnSwapSuccess;
        }

        /// <summary>
        /// Only the first pattern group whose birth_type is CT_Henhouse is searched. If no pattern
        /// in it has patternId, _birthChips stays null and a birth only resets the grade.
        /// </summary>
        private void InitBirthChips(uint patternId)
        {
            List<PBBirthPatternGroup> groupList = LevelController.Inst.Level.Data.pattern_group;
            for (int i = 0; i < groupList.Count; i++)
            {
                if (groupList[i].birth_type != EChipType.CT_Henhouse)
                {
                    continue;
                }
                List<PBBirthPattern> patternList = groupList[i].birth_pattern;
                for (int j = 0; j < patternList.Count; j++)
                {
                    if (patternList[j].pattern_id == patternId)
                    {
                        _birthChips = patternList[j].chips;
                        break;
                    }
                }
                break;
            }
        }

        private void OnSwapSuccess()
        {
            if (Grade >= _maxGrade)
            {
                BirthChips();
            }
        }

        private void OnCheckObstaclesEnter()
        {
            if (Grade >= _maxGrade)
            {
                BirthChips();
            }
        }

        /// <summary>
        /// Accepts a Filled or Initial cell that has no falling, swap or match lock and whose first
        /// destroyable chip is a color chip with no further chip after it in the node list.
        /// </summary>
        bool IsCanBirth(Cell cell)
        {
            if (cell.State != eCellState.Filled && cell.State != eCellState.Initial)
            {
                return false;
            }
            if (cell.LockFalling || cell.LockSwap || cell.LockMatch)
            {
                return false;
            }
            if (cell.HasDestroyableChips && cell.FirstDestroyableChip.ChipType == EChipType.CT_Color && cell.FirstDestroyableChipNode.Next == null)
            {
                return true;
            }
            return false;
        }

        void BirthChips()
        {
            // Grade is reset before _birthChips is checked, so a henhouse with no birth chips
            // still empties.
            Grade = 0;
            CellLogicDelegate.Inst.RaiseCellHenhouseUpdateGrade(this);

            if (_birthChips == null)
            {
                return;
            }

            ChessBoard board = LevelController.Inst.Level.ChessBoard;

            Cell[] cells = board.Cells;
            int loopCounts = cells.Length;

            for (int i = 0; i < _birthChips.Count; i++)
            {
                // Each chip scans every cell once, starting at a random index and wrapping around.
                // With 64 cells and a start of 60, it checks 60 to 63 and then 0 to 59.
                uint randomSeed = LevelController.Inst.Random.NextInt((uint)loopCounts);

                bool isSuceess = false;
                for (int j = 0; j < loopCounts; j++)
                {
                    var cell = cells[(int)(randomSeed + j) % loopCounts];
                    if (IsCanBirth(cell))
                    {
                        // The locks are taken now, owned by this henhouse's cell, so the same cell
                        // cannot be chosen again before the delayed action runs. The view is told
                        // at once; the delayed action unlocks the cell, destroys the old chip and
                        // adds the new one.
                        cell.LockFallingBy(this.Cell as Cell);
                        cell.LockSwapBy(this.Cell as Cell);
                        cell.LockMatchBy(this.Cell as Cell);
                        PBChip chipData = LevelController.GetChipData(_birthChips[i].chip_id);
                        int grade = (int)_birthChips[i].grade;
                        ICellChip replaceChip = cell.FirstDestroyableChip;
                        ICellChip newChip = ChipFactory.New(chipData, grade);
                        CellLogicDelegate.Inst.RaiseCellHenhouseBirthChip(this, newChip, replaceChip, FrameSchedule.Inst.FrameCount, Match3Config.HenhouseSpawnFrame);
                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                        {
                            cell.UnLockFallingBy(this.Cell as Cell);
                            cell.UnLockSwapBy(this.Cell as Cell);
                            cell.UnLockMatchBy(this.Cell as Cell);
                            replaceChip.Destroy(new CellDestroyParam(eCellDestroyType.Other, false));
                            cell.AddChip(newChip);
                        }, Match3Config.HenhouseSpawnFrame);
                        break;
                    }

                    // Set only when the scan reaches the last cell without placing the chip; the
                    // remaining birth chips are then skipped.
                    if (j == loopCounts - 1)
                    {
                        isSuceess = true;
                    }
                }

                // can't find empty Cell, failed. 
                if (isSuceess)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Any damage raises Grade by one, up to _maxGrade, and notifies the view. It returns 0 in
        /// every case.
        /// </summary>
        protected override int OnDamage(ICellDestroyParam param, BonusTriggerList triggerList = null, ICell fromCell = null)
        {
            if (Grade < _maxGrade)
            {
                Grade++;
                CellLogicDelegate.Inst.RaiseCellHenhouseUpdateGrade(this);
            }
            return 0;
        }
    }
}
