/*
 * Shows a multi-grade chip whose damage is shown by spine hurt animations on the same object
 * rather than by respawning it. Each collect plays hurt_{grade+1} on a track numbered by the
 * grades lost since start. When that animation ends, the chip spawns a bone object and flies the
 * goal icon from it to the target. Once the grade reaches zero, a disappear animation on the next
 * track removes the chip when it completes.
 */
using IxneLix.Common.Utility;
using UnityEngine;
using LuaFramework;
using DG.Tweening;
using IxneLix.Common.Config;
using Spine;
namespace IxneLix.Common.Game.Display
{
    public class DisplayAppleStove : DisplayChip
    {
        public int initGrade = 7;

        public override void OnStart()
        {
            // The start grade is captured so that track indices count lost grades. With a start
            // grade of 7 and a current grade of 5, OnCollect plays on track 2.
            initGrade = ChipOwner.Grade;
            base.OnStart();
        }

        /// <summary>
        /// Returns itself instead of destroying and respawning as DisplayChip does, so the same
        /// view stays on the board.
        /// </summary>
        protected override DisplayElement OnDamage()
        {
            return this;
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            
        }

        protected override void OnCollect(uint chipId, Vector3 to)
        {
            int grade = ChipOwner.Grade;
            string animName = string.Format("hurt_{0}", grade+1);
            TrackEntry animEntry = m_spine.Play(initGrade - grade, animName, false);
            animEntry.Complete += (TrackEntry trackEntry) =>
            {
                BoneOverride overrideBone = m_spine.SpineObj.GetComponent<BoneOverride>();
                // The finished track's index recovers the grade of that hurt step (initGrade minus
                // index), so the spawned bone matches the step even when several hurts overlap.
                GameObject applePie = overrideBone.SpawnBone(initGrade - trackEntry.TrackIndex);
                applePie.transform.localScale = Vector3.zero;

                Config.PBChip proto = LevelController.GetChipData(chipId);
                string chipIconRes = proto.grade_resource[0];

                Vector3 pos_from = applePie.transform.position + new Vector3(-0.0455f, 0.6041f, 0f);
                Vector3 pos_to = to;
                float duration = Vector2.Distance(pos_from, pos_to) * 0.1f;

                SpineInstance spine = Spawner.Inst.SpawnToCanvas(chipIconRes, pos_from, (int)ChipOwner.Data.show_layer);
                var tween = spine.transform.DOMove(pos_to, duration);
                tween.OnComplete(() => {
                    LuaFramework.Util.PlayEffSound("level_collect_goal");
                });
                Spawner.Inst.Destroy(spine, 1.0f);
            };

            if (ChipOwner.Grade <= 0)
            {
                TrackEntry track = m_spine.Play(animEntry.trackIndex + 1, "disappear", false);
                // Disappear is queued on the track after the last hurt and starts half the length
                // of hurt_1 later.
                track.Delay = m_spine.GetAnimationByName("hurt_1").Duration / 2;
                track.Complete += (TrackEntry t) =>
                {
                    Spawner.Inst.DestroyChipImmediately(this);
                };
            }
        }
    }
}
