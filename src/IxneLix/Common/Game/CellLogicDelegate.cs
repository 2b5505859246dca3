/*
 * Central relay for board cell and chip events: game logic calls a Raise method, and every handler
 * subscribed to the matching event runs synchronously with the same arguments. The class is a
 * scene-scoped singleton, so subscribers attach to the shared instance and each Raise method
 * forwards its arguments unchanged. Every Raise method first checks the event for null, so raising
 * with no subscribers does nothing and the call site needs no guard. No state is kept between
 * calls, so a handler only sees events raised after it subscribes.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class CellLogicDelegate : SingletonDestroyOnLoad<CellLogicDelegate>
    {
        public event CellChipSpawn OnCellChipSpawn;
        public event CellChipSpawnFromBirthPoint OnCellChipSpawnFromBirthPoint;
        public event CellChipDrop OnCellChipDrop;
        public event CellChipDropEnd OnCellChipDropEnd;
        public event CellChipMinusGrade OnCellChipMinusGrade;
        public event CellChipDestroy OnCellChipDestroy;
        public event CellStateChange OnCellStateChange;
        public event CellChipSwap OnCellChipSwap;
        /// <summary>
        /// Arguments are passed on as given: a nullable position, so a selection can be raised with
        /// no cell, then the two flags in the order RaiseCellSelect receives them.
        /// </summary>
        public event Action<Position?, bool, bool> onCellSelect;
        public event Action<ICellChip> OnRedCarpetDamage;
        public void RaiseRedCarpetDamage(ICellChip chip)
        {
            if (OnRedCarpetDamage != null)
            {
                OnRedCarpetDamage(chip);
            }
        }
        public void RaiseCellSelect(Position? position, bool isSelected, bool isPress)
        {
            if (onCellSelect != null)
            {
                onCellSelect(position, isSelected, isPress);
            }
        }
        public void RaiseCellChipSpawn(ICell cell, ICellChip chip, eSpawnType type = eSpawnType.Default)
        {
            if (OnCellChipSpawn != null)
            {
                OnCellChipSpawn(cell, chip, type);
            }
        }
        public void RaiseCellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress)
        {
            if (OnCellChipSpawnFromBirthPoint != null)
            {
                OnCellChipSpawnFromBirthPoint(cell, chip, moveProgress);
            }
        }
        /// <summary>
        /// Unlike RaiseCellChipDrop, which reports the begin frame and animation length, this
        /// reports only the end frame; both take the chips as an array for one cell.
        /// </summary>
        public void RaiseCellChipDropEnd(ICell cell, ICellChip[] chip, int endFrame)
        {
            if (OnCellChipDropEnd != null)
            {
                OnCellChipDropEnd(cell, chip, endFrame);
            }
        }
        public void RaiseCellChipDrop(ICell cell, ICellChip[] chip, int beginFrame, int animFrame,
            IMoveProgress moveProgress)
        {
            if (OnCellChipDrop != null)
            {
                OnCellChipDrop(cell, chip, beginFrame, animFrame, moveProgress);
            }
        }
        public void RaiseCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (OnCellChipMinusGrade != null)
            {
                OnCellChipMinusGrade(cell, chip, param);
            }
        }
        public void RaiseCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (OnCellChipDestroy != null)
            {
                OnCellChipDestroy(cell, chip, param);
            }
        }
        public void RaiseCellStateChange(ICell cell)
        {
            if (OnCellStateChange != null)
            {
                OnCellStateChange(cell);
            }
        }

        /// <summary>
        /// Fires for failed swaps too: isSuccess and isSwapBlocked are forwarded with the frame
        /// timing, so a listener can tell an accepted swap from a rejected or blocked one.
        /// </summary>
        public void RaiseCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked)
        {
            if (OnCellChipSwap != null)
            {
                OnCellChipSwap(cell1, cell2, isSuccess, beginFrame, animFrame, isSwapBlocked);
            }
        }

        public event Action<ChipPipes> OnPipesDamage;
        public void RaisePipesDamage(ChipPipes pipes)
        {
            if (OnPipesDamage != null)
            {
                OnPipesDamage(pipes);
            }
        }

        public event CellConveyorBeltBeginMove OnCellConveyorBeltBeginMove;
        public event CellConveyorBeltEndMove OnCellConveyorBeltEndMove;


        /// <summary>
        /// The lists are forwarded by reference, not copied, and their lengths are not checked, so
        /// a listener sees any later change the caller makes to them.
        /// </summary>
        public void RaiseCellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells,
            List<List<ICellChip>> moveChips, int beginFrame, int animFrame)
        {
            if (OnCellConveyorBeltBeginMove != null)
            {
                OnCellConveyorBeltBeginMove(fromCells, toCells, moveChips, beginFrame, animFrame);
            }
        }

        public void RaiseCellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells)
        {
            if (OnCellConveyorBeltEndMove != null)
            {
                OnCellConveyorBeltEndMove(fromCells, toCells);
            }
        }

        public event CellHenhouseUpdateGrade OnCellHenhouseUpdateGrade;
        public event CellHenhouseBirthChip OnCellHenhouseBirthChip;

        public void RaiseCellHenhouseUpdateGrade(ICellChip henhouseChip)
        {
            if (OnCellHenhouseUpdateGrade != null)
            {
                OnCellHenhouseUpdateGrade(henhouseChip);
            }
        }

        /// <summary>
        /// Passes the henhouse chip, the new chip and the chip it replaces, in that order, plus
        /// frame timing; all three share the ICellChip type, so a wrong argument order is not
        /// caught.
        /// </summary>
        public void RaiseCellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip,
            int beginFrame, int animFrame)
        {
            if (OnCellHenhouseBirthChip != null)
            {
                OnCellHenhouseBirthChip(henhouseChip, newChip, replaceChip, beginFrame, animFrame);
            }
        }

        public event CellUseBooster OnCellUseBooster;

        /// <summary>
        /// Reports both successful and failed booster uses; the two cells are forwarded unchanged
        /// whatever the booster type.
        /// </summary>
        public void RaiseCellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2,bool isSuccess)
        {
            if (OnCellUseBooster != null)
            {
                OnCellUseBooster(boosterType, cell1, cell2, isSuccess);
            }
        }
    }
}
