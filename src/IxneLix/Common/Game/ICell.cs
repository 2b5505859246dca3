/*
 * Defines what a board cell exposes: its position, container, state and flags, the chips on it,
 * the neighbour links grouped under arrow binding, and operations that spawn, add, remove and
 * destroy chips. Chips are offered both as arrays and as LinkedListNode entries, so callers can
 * walk a cell's chips onward from FirstChipNode or FirstDestroyableChipNode. State changes go
 * through EnterState with an optional parameter, and GetState returns the action object for a
 * given state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public interface ICell
    {
        int SwapDir { get; set; }
        int SwapPriority { get; set; }

        ICellContainer Container { get; }
        Position Pos { get; }

        BirthPoint BirthPoint { get; }
        Portal Portal { get; }
        Collector Collector { get; }
        
        // 单元格状态
        eCellState State { get; }
        eCellState PreState { get; }

        // 优化性能标记
        bool IsEnableFalling { get; }
        bool LockFalling { get; }
        bool LockSwap { get; }
        bool IsPreparedFalling { get; }
        bool IsPreparedMatch { get; }
        bool HasFallingChips { get; }
        bool HasDefaultLayerChips { get; }
        bool IsUnReachable { get; }
        bool IsUnReachableByBlock { get; }
        bool IsStable { get; }
        bool IsBirthPoint { get; }
        /// <summary>
        /// IsDisableInput is the only marker in this group with a setter; the others are read-only
        /// to callers.
        /// </summary>
        bool IsDisableInput { get; set; }

        // Chips
        ICellChip[] Chips { get; }
        ICellChip FirstChip { get; }
        LinkedListNode<ICellChip> FirstChipNode { get; }
        ICellFallingProcess FallingProcess { get; }
        ICellStateAction CurrentStateAction { get; }

        /// <summary>
        /// Both the lock and unlock calls name a source cell, which pairs each release with the
        /// cell that took the lock.
        /// </summary>
        void LockFallingBy(ICell srcCell);
        void UnLockFallingBy(ICell srcCell);
        void LockSwapBy(ICell srcCell);
        void UnLockSwapBy(ICell srcCell);

        // Chip 交换相关
        bool HasSwapChips { get; }
        ICellChip[] CouldSwapChips { get; }
        ICellChip[] SwapChips { get; }
        
        // 匹配相关
        bool HasMatchChips { get; }
        ICellChip[] MatchChips { get; }

        // 可销毁相关
        bool HasDestroyableChips { get; }
        ICellChip FirstDestroyableChip { get; }
        LinkedListNode<ICellChip> FirstDestroyableChipNode { get; }

        // 箭头绑定
        List<ICell> PreCells { get; }
        List<ICell> PreDiagonalCells { get; }
        ICell NextStraightPortalCell { get; }
        ICell NextStraightCell { get; }
        ICell PreStraightPortalCell { get; }
        ICell PreStraightCell { get; }
        ICell NextLeftCell { get; }
        ICell NextRightCell { get; }

        Config.ESide Gravity { get; }

        // 墙壁
        void DestoryWalls(int wallMask, ICellDestroyParam param, BonusTriggerList triggerList = null);

        // 销毁
        int Destroy(ICellDestroyParam param, BonusTriggerList triggerList = null);

        // Flag
        bool HasFlag(eCellFlag flag);
        /// <summary>
        /// The int overloads accept several bits at once. For example,
        /// SetFlag((int)(eCellFlag.BlockSwap | eCellFlag.BlockMove)) passes 32 | 64 = 96, while the
        /// eCellFlag overloads take a typed value.
        /// </summary>
        void SetFlag(int flag);
        void RemoveFlag(int flag);
        void SetFlag(eCellFlag flag);
        void RemoveFlag(eCellFlag flag);

        // 生成
        ICellChip SpawnChip(Config.PBChip data, int grade = 0,
            eSpawnType type = eSpawnType.Default);

        // Chips
        void AddOccupiedChip(ICellChip chip);
        void RemoveOccupiedChip(ICellChip chip);
        /// <summary>
        /// The null default for param here and in RemoveChip is compiled into each call site, so
        /// changing a default requires rebuilding its callers.
        /// </summary>
        void AddChip(ICellChip chip, ICellFallingParam param = null);
        void RemoveChip(ICellChip chip, ICellDestroyParam param = null);
        bool HasChipId(uint chipId);
        bool HasChipType(Config.EChipType chipType);
        ICellChip GetChip(Config.EChipType chipType);
        ICellChip GetChip(uint layer);

        Config.EBonusType GetChipBonusType();
        Config.EColor GetColor();

        void EnterState(eCellState state, ICellStateParam param = null);
        ICellStateAction GetState(eCellState state);

        int OnCellChipDestroyed(ICellDestroyParam param, ICellChip chip,
            BonusTriggerList triggerList, ICell originCell);

        void OnWallDestroyed(ICellChip chip, int side);
    }
}
