/*
 * Jelly variant of the chip-set display, with tile keys that start with "jelly_set_". Besides the
 * base tiles, it keeps a separate chip object registered in DisplayContent for jelly whose grade
 * is above 0.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayJellySetController : DisplayChipSetController
    {
        public DisplayJellySetController(Level level, uint chipId) : base(level, chipId, "jelly_set_") { }

        protected override SpineInstance GetSpineInstance(string key, Vector3 pos)
        {
            SpineInstance spine = Spawner.Inst.SpawnToChessBoard(key, pos, _sortLayer.Value);
            return spine;
        }

        /// <summary>
        /// The base call runs first, so the cell is marked and _sortLayer is set before the chip
        /// object is spawned. The object is placed on the cell without movement.
        /// </summary>
        public override void OnCellChipSpawn(ICell cell, ICellChip chip, int? sortLayer = null)
        {
            base.OnCellChipSpawn(cell, chip, sortLayer);

            if (chip.Grade > 0)
            {
                var chipObj = Spawner.Inst.SpawnChip(chip);
                DisplayContent.Inst.AddChipObj(chip, chipObj);
                chipObj.MoveController.ImmediatelyMoveTo(LevelDisplayController.Inst.GetPos(cell));
            }
        }

        /// <summary>
        /// Nothing happens if no object is registered for the chip. Otherwise the old object is
        /// removed at once, and a new one is spawned only while Grade stays above 0, so at grade 0
        /// only the tiles remain.
        /// </summary>
        public override void OnCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            base.OnCellChipMinusGrade(cell, chip, param);
            var chipObj = DisplayContent.Inst.GetChipObj(chip);
            if (chipObj == null)
                return;
            DisplayContent.Inst.RemoveChipObj(chip);
            Spawner.Inst.DestroyChipImmediately(chipObj);
            if (chip.Grade > 0)
            {
                chipObj = Spawner.Inst.SpawnChip(chip);
                if (chipObj != null)
                {
                    DisplayContent.Inst.AddChipObj(chip, chipObj);
                    chipObj.MoveController.ImmediatelyMoveTo(LevelDisplayController.Inst.GetPos(cell));
                }
            }
        }
    }
}
