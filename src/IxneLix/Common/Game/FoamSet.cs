/*
 * Keeps the level's foam chips and lets foam spread after a turn in which none was removed. It
 * listens to LevelLogicDelegate events from construction: a successful swap opens a turn, and the
 * next swap or wait state closes it. Foam grows when the turn saw no Remove call.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class FoamSet
    {
        private bool damaged = false;
        private bool swapSuccess = false;
        private List<ChipFoam> list = new List<ChipFoam>();

        public FoamSet()
        {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += OnWaitStateEnter;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnSwapSuccess += OnSwapSuccess;
        }

        private void OnSwapSuccess()
        {
            // A second swap before a wait state also counts as the end of the previous turn.
            if (swapSuccess && !damaged)
            {
                Grow();
            }

            swapSuccess = true;
            damaged = false;
        }

        private void OnWaitStateEnter()
        {
            if (swapSuccess && !damaged)
            {
                Grow();
            }
            damaged = false;
            swapSuccess = false;
        }

        public void Add(ChipFoam chip)
        {
            this.list.Add(chip);
        }

        public void Remove(ChipFoam chip)
        {
            this.damaged = true;
            this.list.Remove(chip);
        }

        private void Grow()
        {
            int count = this.list.Count;
            if (count == 0) return;

            // Starting the scan at a random chip and wrapping with modulo picks a random foam that
            // can spread; with 3 chips and start 1 the order is 1, 2, 0.
            int randIndex = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)count);
            for (int i = 0; i < count; i++)
            {
                ChipFoam chip = this.list[(i + randIndex) % count];
                Cell cell = GetCellToGrow(chip.Cell.Pos);
                if (cell != null)
                {
                    PBChip foamPBChip = LevelController.GetChipByType(EChipType.CT_Foam);
                    // The color chip there is destroyed and replaced by a new foam chip; only one
                    // cell grows per turn.
                    cell.FirstDestroyableChip.Destroy( new CellDestroyParam(eCellDestroyType.Other));
                    ICellChip newChip = cell.SpawnChip(
                        foamPBChip, 0, eSpawnType.Default);
                    break;
                }
            }
        }

        private Cell GetCellToGrow(Position pos)
        {
            var neighbors = pos.Neighbors;
            // Neighbors are tried from a random start. A cell qualifies only if it exists, no wall
            // separates it from the foam, and its first destroyable chip is a color chip.
            int randIndex = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(4);
            for (int i = 0; i < 4; i++)
            {
                var item = neighbors[(i + randIndex) % 4];
                Cell cell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(item);
                if (cell == null)
                {
                    continue;
                }

                if (SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.IsThereWallBetween(pos, cell.Pos))
                {
                    continue;
                }
                ICellChip chip = cell.FirstDestroyableChip;
                if (chip != null && chip.ChipType == EChipType.CT_Color)
                {
                    return cell;
                }
            }
            return null;
        }
    }
}
