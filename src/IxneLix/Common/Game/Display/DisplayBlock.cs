/*
 * Plays a grade-specific idle animation on start for chips listed in
 * Match3Config.BlockIdleAnimName, and otherwise behaves like DisplayChip.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayBlock : DisplayChip
    {
        public override void OnStart()
        {
            string[] idleAnimName;
            if (Match3Config.BlockIdleAnimName.TryGetValue(ChipOwner.ChipId, out idleAnimName))
            {
                if (idleAnimName != null)
                {
                    int grade = ChipOwner.Grade;
                    // The grade indexes the per-chip name array. For example, grade 2 with three
                    // names plays the third. Grades outside the array, or empty names, play
                    // nothing.
                    if (grade < idleAnimName.Length && grade >= 0)
                    {
                        string targetAnimName = idleAnimName[grade];
                        if (!string.IsNullOrEmpty(targetAnimName))
                        {
                            var action = AccquireActionQueue(false, true);
                            action.RunAnim(targetAnimName, false);
                        }
                    }
                }
            }
            base.OnStart();
        }

        protected override DisplayElement OnDamage()
        {
            return base.OnDamage();
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            base.OnDestroyed(delay, param);
        }
    }
}
