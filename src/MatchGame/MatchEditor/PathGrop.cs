/*
 * Keeps one path's cells in order by the index stored on each cell's layer for a given chip.
 * Removing the front cell renumbers the rest so their indices still count up from zero, while
 * groups sort by their group number.
 */
using System.Collections.Generic;
using System;
using IxneLix.Common.Config;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
namespace MatchGame.MatchEditor {
    public class PathGrop : System.IComparable {
        public int group;//路径index
        public List<Cell> cells;

        public PathGrop() {
            cells = new List<Cell>();
        }

        /// <summary>
        /// Sorting a list of groups with this puts them in ascending group order.
        /// </summary>
        public int CompareTo(object obj) {
            PathGrop param = obj as PathGrop;
            return this.group.CompareTo(param.group);
        }

        /// <summary>
        /// Uses the first layer whose chip matches, and gives 0 when none does, so such cells sort
        /// with index 0.
        /// </summary>
        private int GetGroupIndex(Cell cell, PBChip chip) {
            List<PBCellLayer> layers = cell.cell_layers;
            int index = 0;
            for (int i = 0; i < layers.Count; i++) {
                if (layers[i].chip_id == chip.chip_id) {
                    index = layers[i].group_info.index;
                    break;
                }
            }
            return index;
        }

        public void SortCell(PBChip chip) {
            cells.Sort((Cell p1, Cell p2) => {
                int order1 = GetGroupIndex(p1, chip);
                int order2 = GetGroupIndex(p2, chip); ;
                return order1.CompareTo(order2);
            });
        }

        public void RemoveFirst(PBChip chip) {
            if (cells.Count == 0) {
                return;
            }
            // Index 0 is the front only after SortCell has run.
            cells.RemoveAt(0);
            // Shift the indices down so 0,1,2 become 0,1 after the front cell goes.
            foreach (Cell cell in cells) {
                List<PBCellLayer> layers = cell.cell_layers;
                for (int i = 0; i < layers.Count; i++) {
                    if (layers[i].chip_id == chip.chip_id) {
                        layers[i].group_info.index--;
                    }
                }
            }
        }

        public void RemoveLast(PBChip chip) {
            if (cells.Count == 0) {
                return;
            }
            // No renumbering is needed, as the remaining indices keep their order from zero.
            cells.RemoveAt(cells.Count - 1);
        }

    }
}
