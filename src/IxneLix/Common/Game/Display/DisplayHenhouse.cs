/*
 * Swaps or spawns display objects for a chip that upgrades in place and hatches other chips.
 * UpdateGrade replaces this object with a freshly spawned one for the same logic chip, while
 * BirthChip spawns a new chip at this chip's cell and slides it onto the cell of the chip it
 * replaces.
 */
namespace IxneLix.Common.Game.Display
{
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using IxneLix.Common.Utility;
    using UnityEngine;

    public class DisplayHenhouse : DisplayChip
    {
        /// <summary>
        /// 升级处理
        /// </summary>
        public void UpdateGrade()
        {
            var content = SingletonDestroyOnLoad<DisplayContent>.Inst;
            var spawn = SingletonDestroyOnLoad<Spawner>.Inst;
            // The old object is unregistered first and destroyed only at the end, after its
            // replacement has been placed and registered for the same ChipOwner.
            content.RemoveChipObj(ChipOwner);
            var newChip = spawn.SpawnChip(this.ChipOwner, string.Empty);
            newChip.MoveController.ImmediatelyMoveTo(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(this.ChipOwner.Cell));
            content.AddChipObj(this.ChipOwner, newChip);
            spawn.DestroyChipImmediately(this);
        }

        public void BirthChip(ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame)
        {
            var display = SingletonDestroyOnLoad<Spawner>.Inst;
            var content = SingletonDestroyOnLoad<DisplayContent>.Inst;
            var chip = display.SpawnChip(newChip, string.Empty);
            // Returns if nothing was spawned or the chip being replaced has no display object, so
            // no motion is started.
            if (chip == null) return;
            var replace = content.GetChipObj(replaceChip);
            if (replace == null) return;
            content.AddChipObj(newChip, chip);
            var pos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(this.ChipOwner.Cell);
            // Snaps to this chip's cell first, so the MoveTo over animFrame frames starts here and
            // ends at the replaced chip's world position.
            chip.MoveController.ImmediatelyMoveTo(pos);
            chip.MoveController.MoveTo(animFrame, replace.gameObject.transform.position);
        }
    }
}
