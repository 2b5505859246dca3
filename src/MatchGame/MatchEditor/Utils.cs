/*
 * Side helpers shared by the level editor and the game's initial filling: the straight sides, turning a side, the
 * step to a side's neighbour, how an arrow pointing to a side is drawn, and finding an editor cell by position.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public static class Utils
    {
        public static readonly ESide[] straightSides = Mechanism.Share.straightSides;

        public static ESide RotateSide(ESide side, int steps)
        {
            return Mechanism.Share.RotateSide(side, steps);
        }

        public static int2 SideOffset(ESide side)
        {
            return Mechanism.Share.SideOffset(side);
        }

        /// <summary>The z rotation of an arrow drawn pointing down (Side_Bottom) so that it points to <paramref name="side"/>.</summary>
        public static float GetAngleBySide(ESide side)
        {
            return side == ESide.Side_None ? 0f : (4 - (int)side) * 45f;
        }

        public static Color GetColorBySide(ESide side)
        {
            switch (side)
            {
                case ESide.Side_Bottom: return Color.white;
                case ESide.Side_Top: return Color.red;
                case ESide.Side_Left: return Color.green;
                case ESide.Side_Right: return Color.blue;
                case ESide.Side_None: return Color.clear;
                default: return Color.yellow;
            }
        }

        public static Cell GetCell(List<Cell> cells, PBCellPos pos)
        {
            return cells.Find(c => c.cell_pos != null && c.cell_pos.x == pos.x && c.cell_pos.y == pos.y);
        }
    }
}
