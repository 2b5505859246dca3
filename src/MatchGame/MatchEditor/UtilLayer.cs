/*
 * Cell layers (a chip's PBChip.group_index): two chips of the same layer share one slot of a cell, and a chip
 * without a layer (0) takes none. Also works out, for the editor's cells, which birth patterns can drop into each
 * cell, and redraws the editor's board edges and jelly sets.
 */
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class UtilLayer : SingletonBase<UtilLayer>
    {
        public static string g_level_path;
        public static string g_level_name;

        public bool IsMutex(uint groupA, uint groupB)
        {
            return groupA != 0 && groupA == groupB;
        }

        /// <summary>May a chip of layer <paramref name="group"/> join a cell that holds chips of <paramref name="filledGroups"/>?</summary>
        public bool IsFill(List<int> filledGroups, int group)
        {
            foreach (int filled in filledGroups)
            {
                if (IsMutex((uint)filled, (uint)group))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets each cell's drop_point to the birth patterns whose chips can reach it: from every birth point along
        /// the cells' gravity and through their teleporters (a default birth point drops the level's default
        /// pattern). A cell no birth point reaches gets an empty list.
        /// </summary>
        public void SetCellsFromBirthPoint(List<Cell> cells, PBBirthPattern defaultBp, bool flag)
        {
            Dictionary<int2, Cell> byPos = new Dictionary<int2, Cell>();
            foreach (Cell cell in cells)
            {
                cell.drop_point = new List<PBBirthPattern>();
                if (cell.cell_pos != null)
                {
                    byPos[new int2(cell.cell_pos.x, cell.cell_pos.y)] = cell;
                }
            }
            foreach (Cell start in cells)
            {
                if (start.birth_point == null || start.cell_pos == null)
                {
                    continue;
                }
                PBBirthPattern pattern = start.birth_point.pattern_type == EChipType.CT_BirthPoint && defaultBp != null ? defaultBp : start.birth_point;
                HashSet<Cell> visited = new HashSet<Cell>();
                Cell cur = start;
                while (cur != null && visited.Add(cur))
                {
                    if (!cur.drop_point.Exists(p => p.pattern_id == pattern.pattern_id && p.pattern_type == pattern.pattern_type))
                    {
                        cur.drop_point.Add(pattern);
                    }
                    int2 next = cur.teleporter != null
                        ? new int2(cur.teleporter.x, cur.teleporter.y)
                        : new int2(cur.cell_pos.x, cur.cell_pos.y) + Utils.SideOffset(cur.gravity_side);
                    byPos.TryGetValue(next, out cur);
                }
            }
        }

        public static void SetEdge()
        {
            RectTransform rt = GridChipPanel();
            if (rt != null)
            {
                EditorLevelDataMgr.GetInstance().SetEdges(rt);
            }
        }

        public static void SetJellySet()
        {
            RectTransform rt = GridChipPanel();
            if (rt == null)
            {
                return;
            }
            EditorChipResourceMgr resources = EditorChipResourceMgr.GetInstance();
            foreach (uint chipId in resources.GetChipIdByType(EChipType.CT_Jelly))
            {
                EditorLevelDataMgr.GetInstance().SetChipSets(rt, chipId, "jelly_set_", ESpineType.JellySet, resources.GetOrderLayer(chipId));
            }
        }

        private static RectTransform GridChipPanel()
        {
            EditorGridPanel grid = Object.FindObjectOfType<EditorGridPanel>();
            return grid != null ? grid.GridChipPanelRTF : null;
        }
    }
}
