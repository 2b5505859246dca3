/*
 * Defines the settings passed with a cell or chip destruction. Frame, position, end layer and
 * Collect are read-only; the type, protection, collected and match-damage values can be changed.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    //Cell, Chip销毁参数
    public interface ICellDestroyParam
    {
        int LockFrame { get; }
        eCellDestroyType DestroyType { get; set; }
        Position BonusPos { get; }
        int DestroyEndLayer { get; }
        bool Collect { get; }
        bool CellDestroyProtect { get; set; }
        bool ChipDestroyProtect { get; set; }
        bool Collected { get; set; }
        bool MatchDamage { get; set; }
    }

}
