/*
 * Carries the state of one chain of bonus triggers: a stack of position and trigger type entries,
 * option flags read by destroy code, and a record of which chip cells the chain has already
 * damaged. New creates a root list that is its own source. Clone copies the flags and stack into a
 * new list that keeps the same source, so nested triggers branch without touching the caller's
 * stack. Clone does not copy the damage records or AdditionalDamageProtectFrame.
 */
namespace IxneLix.Common.Game
{
    using System.Collections.Generic;

    public class BonusTriggerList
    {
        /// <summary>
        /// Per-chip grid with one entry per covered cell, sized Width by Height when the chip is
        /// first recorded.
        /// </summary>
        private class DamagedChip
        {
            public ICellChip Chip;
            public bool[,] Damaged;
        }

        private Dictionary<ICellChip, DamagedChip> _damageChips;

        public bool IsBombBigExplode = false;
        public bool UnLockFalling = true;
        public bool UnLockSwap = true;
        public bool RocketIncludeSelf = false;
        public bool RocketIncludeNear = false;
        public bool RocketIncludeCross = false;
        public bool IsKiteFlyHit = false;
        public bool UseChipDestroyProtect = true;
        public bool UseCellDestroyProtect = true;
        public bool IngoreDestroyProtectOnce = false;

        // 如果棋子已经被该层次触发所毁坏一次那么本次不再毁坏
        public void AddDamagedChip(ICellChip chip, int x, int y)
        {
            // x and y index the chip's own grid and must lie within its Width and Height.
            if (_damageChips == null)
                _damageChips = new Dictionary<ICellChip, DamagedChip>();
            DamagedChip dc = null;
            if (!_damageChips.TryGetValue(chip, out dc))
            {
                dc = new DamagedChip();
                dc.Chip = chip;
                dc.Damaged = new bool[chip.Width, chip.Height];
                _damageChips.Add(chip, dc);
            }
            dc.Damaged[x, y] = true;
        }

        /// <summary>
        /// Returns false when nothing, or not this chip, was recorded; a chip recorded only as a
        /// whole reports false for each of its cells.
        /// </summary>
        public bool HasDamagedChip(ICellChip chip, int x, int y)
        {
            if (_damageChips == null)
                return false;
            DamagedChip dc = null;
            if (!_damageChips.TryGetValue(chip, out dc))
                return false;
            return dc.Damaged[x, y];
        }

        // 整个棋子(如墙)被该层次触发毁坏过
        public void AddDamagedChip(ICellChip chip)
        {
            if (_damageChips == null)
                _damageChips = new Dictionary<ICellChip, DamagedChip>();
            // Recording a chip that is already known does nothing, so earlier per-cell marks are
            // kept.
            if (!_damageChips.ContainsKey(chip))
                _damageChips.Add(chip, new DamagedChip { Chip = chip, Damaged = new bool[chip.Width, chip.Height] });
        }

        public bool HasDamagedChip(ICellChip chip)
        {
            return _damageChips != null && _damageChips.ContainsKey(chip);
        }

        /// <summary>
        /// The kite trigger sets this to 10 on its list when the cross is hit.
        /// </summary>
        public int AdditionalDamageProtectFrame = 0;

        private struct CellTriggerType
        {
            public Position Pos;
            public eBonusTriggerType TriggerType;
        }

        private List<CellTriggerType> _stack;
        private BonusTriggerList _sourceList;

        /// <summary>
        /// The constructor is private, so lists come only from New or Clone, which both set the
        /// source.
        /// </summary>
        private BonusTriggerList()
        {
            _stack = new List<CellTriggerType>();
        }

        public Position LastPos
        {
            get
            {
                // An empty stack yields a default Position.
                if (_stack.Count <= 0)
                    return new Position();
                return _stack[_stack.Count - 1].Pos;
            }
        }

        public eBonusTriggerType LastTriggerType
        {
            get
            {
                // Returns None on an empty stack; the triggers use this to decide whether to reuse
                // an incoming list or clone it.
                if (_stack.Count <= 0)
                    return eBonusTriggerType.None;
                return _stack[_stack.Count - 1].TriggerType;
            }
        }

        public BonusTriggerList SourceList
        {
            get
            {
                return _sourceList;
            }
        }

        /// <summary>
        /// Returns this so that calls can chain.
        /// </summary>
        public BonusTriggerList Add(Position pos, eBonusTriggerType t)
        {
            CellTriggerType data;
            data.Pos = pos;
            data.TriggerType = t;
            _stack.Add(data);
            return this;
        }

        public BonusTriggerList Add(Cell cell, eBonusTriggerType t)
        {
            CellTriggerType data;
            data.Pos = cell.Pos;
            data.TriggerType = t;
            _stack.Add(data);
            return this;
        }

        /// <summary>
        /// Makes this list the root of its own chain, so clones made from it afterwards report it
        /// as their source.
        /// </summary>
        public BonusTriggerList ResetSourceList()
        {
            _sourceList = this;
            return this;
        }

        public static BonusTriggerList New()
        {
            BonusTriggerList d = new BonusTriggerList();
            d._sourceList = d;
            return d;
        }

        public BonusTriggerList Clone()
        {
            BonusTriggerList d = new BonusTriggerList();
            // The clone shares the root rather than pointing at this list.
            d._sourceList = SourceList;
            d.IsBombBigExplode = IsBombBigExplode;
            d.UnLockFalling = UnLockFalling;
            d.UnLockSwap = UnLockSwap;
            d.RocketIncludeSelf = RocketIncludeSelf;
            d.RocketIncludeNear = RocketIncludeNear;
            d.RocketIncludeCross = RocketIncludeCross;
            d.IsKiteFlyHit = IsKiteFlyHit;
            d.UseChipDestroyProtect = UseChipDestroyProtect;
            d.UseCellDestroyProtect = UseCellDestroyProtect;
            d.IngoreDestroyProtectOnce = IngoreDestroyProtectOnce;
            // Entries are structs, so the copied stack is independent of this one.
            d._stack.AddRange(_stack);
            return d;
        }
    }
}
