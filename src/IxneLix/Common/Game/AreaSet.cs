/*
 * Shuffles the swappable chips among a list of cells. Each cell in the list, in turn, trades its
 * CouldSwapChips set with a cell chosen by the level's random generator. The trade is dropped when
 * either cell would receive a chip whose group index it already holds.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class AreaSet
    {
        /// <summary>
        /// Duplicates are allowed because Add does not check for them. List.Remove drops only the
        /// first matching entry.
        /// </summary>
        private List<Cell> areaList = new List<Cell>();

        public AreaSet()
        {
        }

        public void Add(Cell chip)
        {
            areaList.Add(chip);
        }

        public void Remove(Cell chip)
        {
            areaList.Remove(chip);
        }

        public void InitSwap()
        {
            uint count = (uint) areaList.Count;
            foreach (Cell c1 in areaList)
            {
                var cell = c1;
                // The partner cell can be any entry, including c1 itself, and it is drawn again
                // for every cell in the list.
                Cell c2 = areaList[(int) SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(count)];
                var chips = cell.CouldSwapChips;
                var otherChips = c2.CouldSwapChips;
                // Both chip sets are lifted off first, so the group check below sees only the
                // chips that stay behind on each cell.
                for (int i = 0; i < chips.Length; ++i)
                {
                    cell.RemoveChip(chips[i]);
                }

                for (int i = 0; i < otherChips.Length; ++i)
                {
                    c2.RemoveChip(otherChips[i]);
                }

                // The trade goes ahead only when neither cell keeps a chip in a group used by an
                // incoming chip. Otherwise each set is put back on its own cell, so no cell holds
                // two chips of one group.
                if (!HasMutexChip(cell, otherChips) && !HasMutexChip(c2, chips))
                {
                    for (int i = 0; i < chips.Length; ++i)
                    {
                        c2.AddChip(chips[i]);
                    }

                    for (int i = 0; i < otherChips.Length; ++i)
                    {
                        cell.AddChip(otherChips[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < chips.Length; ++i)
                    {
                        cell.AddChip(chips[i]);
                    }

                    for (int i = 0; i < otherChips.Length; ++i)
                    {
                        c2.AddChip(otherChips[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true on the first chip whose group_index already has a chip on targetCell. An
        /// empty array gives false.
        /// </summary>
        private bool HasMutexChip(ICell targetCell, ICellChip[] chips)
        {
            foreach (var chip in chips)
            {
                if (targetCell.GetChip(chip.Data.group_index) != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
