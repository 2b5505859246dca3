/*
 * Defines a chip placed in a cell: its id, type, size, colour and config data, the capability
 * flags that decide how matching, falling, swapping and each kind of damage treat it, its grade,
 * and its destroy and lifecycle hooks. It extends ILevelListener, so every chip also receives
 * Setup, Start, Pause, Resume and Stop. It extends ILinkedListNode, so it carries its own list
 * nodes.
 */
namespace IxneLix.Common.Game
{
    public interface ICellChip : ILinkedListNode<ICellChip>, ILevelListener
    {
        uint ChipId { get; }
        Config.EChipType ChipType { get; }
        int Width { get; }
        int Height { get; }
        Config.EColor Color { get; }
        Config.PBChip Data { get; }

        /// <summary>
        /// Cell, LastCell and AdditionalCells all have setters, so code outside the chip assigns
        /// these cell references.
        /// </summary>
        ICell Cell { get; set; }
        ICell LastCell { get; set; }
        ICell[] AdditionalCells { get; set; }

        bool CouldInteractive { get; }
        bool CouldBlockSwap { get; }
        bool NeedAutoFilling { get; }
        bool CouldBlockMove { get; }
        bool CouldBlockDamageUnder { get; }
        bool CouldBlockDamageThrough { get; }
        bool CouldFalling { get; }
        bool CouldMatch { get; }
        bool CouldBlockMatch { get; }
        bool CouldDestroyByMatch { get; }
        bool CouldDestroyByBonusSpread { get; }
        bool CouldDestroyByBonus { get; }
        bool CouldDestroyByHammer { get; }
        bool CouldReshulffle { get; }
        bool CouldBlockRainbowSelect { get; }

        int Grade { get; }
        bool MultiGrade { get; }
        bool Destroyed { get; }

        bool UseGlobalDamageProtect { get; }
        bool UseStepDamageProtect { get; }
        bool UseGenerateDamageProtect { get; }
        bool UseFlightTargetProtect { get; }

        void OnSpawn();
        void OnExposure();

        /// <summary>
        /// triggerList defaults to null and forKiteFly to false, so the one-argument call asks
        /// about protection for the given cell alone.
        /// </summary>
        bool DamageProtectedFor(ICell cell, BonusTriggerList triggerList = null, bool forKiteFly = false);

        int Destroy(ICellDestroyParam param, BonusTriggerList triggerList = null, ICell fromCell = null);
        int DestroyNeighbourCellsMatch(BonusTriggerList triggerList, ICell fromCell);
        int DestroyNeighbourCellsSpread(BonusTriggerList triggerList, ICell fromCell);
        void OnDestroyed(ICellDestroyParam param);

        void Tick();
        void OnCellStateChange(eCellState state);
        void OnAddToCell(ICell cell);
        void OnRemoveFromCell(ICell cell);
    }
}
