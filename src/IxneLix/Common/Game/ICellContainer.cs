/*
 * Defines the cell grid, with lookup by position that is limited by default to the settable active
 * rectangle.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public interface ICellContainer
    {
        Cell[] Cells { get; }
        RectInt ActiveRect { get; set; }
        bool IsInActiveRect(Position pos);
        Cell GetCell(Position pos, bool inActiveRect = true);
        Position RuntimePos(Config.PBCellPos pos);
        int GetEnhance(Config.EBonusType type);
    }
}
