/*
 * Chooses mailbox animations from the logic chip's cap, letter and grade state. OnStart caches the
 * ChipMailbox and its starting grade, and both OnDamage and OnDestroyed read them, so OnStart must
 * run first. Every clip is looked up in parallel tables indexed by grade. Each hit plays an
 * opening clip and may spawn a destroy particle. Removal either happens at once or waits behind a
 * final clip queued on the action queue.
 */
namespace IxneLix.Common.Game.Display
{
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using IxneLix.Common.Utility;
    using UnityEngine;

    public class DisplayMailbox : DisplayChip
    {
        /// <summary>
        /// The tables come in pairs: the first of each pair is used when hasGoodLetter is true and
        /// the second when it is false. Each table is indexed by grade (the open tables by Grade +
        /// 1 in OnDamage), so an index outside 0 to 3 throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] idleAnim = new string[] { "idle_1+0" , "idle_1+1" , "idle_2+1" , "idle_3+1" };
        private static readonly string[] idleNoAnim = new string[] { "idle_1-0" , "idle_2-1" , "idle_3-1" , "idle_4-1" };
        private static readonly string[] openCapAnim = new string[] { "open_1+0" , "open_1+1" , "open_2+1" , "open_3+1" };
        private static readonly string[] openCapNoAnim = new string[] { "open_1" , "open_2" , "open_3" , "open_4" };
        private static readonly string[] openAnim = new string[] { "shake_disappear2" , "open_1+1_1" , "open_2+1_1" , "open_3+1_1" };
        private static readonly string[] openNoAnim = new string[] { "shake_disappear" , "shake_2-1" , "shake_3-1" , "shake_4-1" };

        private ChipMailbox chipMailbox;
        /// <summary>
        /// Grade at spawn, used by OnDamage to tell the first hit while the cap is on from later
        /// hits.
        /// </summary>
        private int initGrade;

        /// <summary>
        /// Single idle clip used whenever the cap is on, whatever the grade or letter.
        /// </summary>
        private readonly string capAnim = "idle_1";

        public override void OnStart()
        {
            chipMailbox = this.ChipOwner as ChipMailbox;
            initGrade = chipMailbox.Grade;

            string nextAnim = string.Empty;
            if (chipMailbox.hasCap)
            {
                nextAnim = capAnim;
            }
            else
            {
                // Example: no cap, good letter and Grade 2 plays idleAnim[2].
                nextAnim = chipMailbox.hasGoodLetter ? idleAnim[chipMailbox.Grade] : idleNoAnim[chipMailbox.Grade];
            }
            var queue = AccquireActionQueue(false, true);
            queue.RunAnim(nextAnim, false);

            base.OnStart();
        }

        protected override DisplayElement OnDamage()
        {
            string nextAnim = string.Empty;
            // The cap branch matches only when Grade is exactly one below initGrade, and it
            // indexes by that reduced grade. Example: initGrade 3 and Grade 2 play openCapAnim[2]
            // or openCapNoAnim[2].
            if (chipMailbox.hasCap && chipMailbox.Grade == initGrade - 1)
            {
                nextAnim = chipMailbox.hasGoodLetter ? openCapAnim[chipMailbox.Grade] : openCapNoAnim[chipMailbox.Grade];
            }
            else
            {
                // Otherwise the clip is taken one index above the current grade. Example: Grade 1
                // plays openAnim[2] or openNoAnim[2].
                nextAnim = chipMailbox.hasGoodLetter ? openAnim[chipMailbox.Grade + 1] : openNoAnim[chipMailbox.Grade + 1];

                var chipId = ChipOwner.ChipId;
                string effectName;
                // The particle appears only when the chip id has an entry in
                // DestroyChipDefaultEffect. It is parented under the spawner root at this chip's
                // position and passed to AddCache with 2 seconds.
                if (Match3Config.DestroyChipDefaultEffect.TryGetValue(chipId, out effectName))
                {
                    var effect = ParticleManager.GetInstance().GetParticleInstance(effectName, EParticleType.ChipDestroy, LayerMask.NameToLayer(Consts.Layer.ChessBoard));
                    effect.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    effect.SetPostion(this.transform.position);
                    effect.SetRotation(Quaternion.identity);
                    ParticleManager.GetInstance().AddCache(effect, 2f);
                }
            }

            var queue = AccquireActionQueue(false, true);
            queue.RunAnim(nextAnim, false);

            return this;
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            // A zero delay skips the final clip and the effect and removes the object immediately.
            if (delay == 0)
            {
                SingletonDestroyOnLoad<Spawner>.Inst.DestroyChipImmediately(this);
            }
            else
            {
                string nextAnim = string.Empty;
                if (chipMailbox.hasGoodLetter)
                {
                    // Index 0 of the open tables is the final clip played before removal.
                    nextAnim = openAnim[0];
                }
                else
                {
                    nextAnim = openNoAnim[0];
                }
                var queue = AccquireActionQueue(false, true);
                queue.RunAnim(nextAnim, false);
                // Queued behind the final clip, so the object is destroyed after the clip rather
                // than alongside it.
                queue.PushAction(() => SingletonDestroyOnLoad<Spawner>.Inst.DestroyChipImmediately(this));

                var chipId = ChipOwner.ChipId;
                string effectName;
                if (Match3Config.DestroyChipDefaultEffect.TryGetValue(chipId, out effectName))
                {
                    var effect = ParticleManager.GetInstance().GetParticleInstance(effectName, EParticleType.ChipDestroy, LayerMask.NameToLayer(Consts.Layer.ChessBoard));
                    effect.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    effect.SetPostion(this.transform.position);
                    effect.SetRotation(Quaternion.identity);
                    ParticleManager.GetInstance().AddCache(effect, 2f);
                }
            }
        }
    }
}
