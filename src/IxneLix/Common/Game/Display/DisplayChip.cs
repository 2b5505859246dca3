/*
 * Base view for a board chip. It holds the logical chip it draws, its spine instance and its sort
 * layer, and supplies default reactions that subclasses override. By default, damage destroys this
 * view and spawns a fresh one for the same chip at the old position. Destruction plays disappear
 * and frees the view either at once or after that animation. Press and destruction effects are
 * looked up in Match3Config by chip id and by grade or index.
 */
using DG.Tweening;
using IxneLix.Common.Utility;
using System;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChip : DisplayElement
    {
        [NonSerialized]
        public ICellChip ChipOwner;

        public SpineInstance m_spine;

        public string LayerName;

        private ParticleInstance t_particle;

        /// <summary>
        /// Chips with a positive show_layer add the product of their cell's X and Y, so layer 10 at
        /// (3,4) gives 22. A zero or negative show_layer, or a chip with no cell, uses show_layer
        /// alone.
        /// </summary>
        public int RootSortLayer
        {
            get
            {
                if (ChipOwner.Data.show_layer > 0)
                {
                    int y = 0;
                    if (ChipOwner.Cell != null)
                    {
                        y = ChipOwner.Cell.Pos.X * ChipOwner.Cell.Pos.Y;
                    }
                    return (int)ChipOwner.Data.show_layer + y;
                }
                return (int)ChipOwner.Data.show_layer;
            }
        }



        public override void OnStart()
        {

        }

        public override void OnLoadSpineCompleted()
        {
            this.SetLayer(this.RootSortLayer, this.LayerName);
        }

        protected override void OnSpawn()
        {
            // Stops earlier tweens and resets rotation and scale, so no state from previous tweens
            // carries into the new spawn.
            m_spine.transform.DOKill(complete: false);
            m_spine.SetRotation(Quaternion.identity);
            m_spine.SetScale(Vector3.one);

        }

        protected override void OnSpawnFromBirthPoint()
        {
            
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            var spineAnim = m_spine.Play("disappear", false);

            SpawnDamageEffect(this.transform.position);

            // With no delay, or no disappear animation, the view goes immediately. Otherwise
            // removal waits for the animation's duration, not for the delay value itself.
            if (delay == 0 || spineAnim == null)
            {
                Spawner.Inst.DestroyChipImmediately(this);
            }
            else
            {
                Spawner.Inst.DestroyChip(this, spineAnim.Animation.Duration);
            }
        }

        protected override void OnMove(Vector3 pos)
        {
            MoveController.ImmediatelyMoveTo(pos);
        }

        protected override DisplayElement OnDamage()
        {
            // The position is read before this view is destroyed so the replacement can be placed
            // where it stood.
            var damagedPos = this.transform.position;
            SpawnDamageEffect(damagedPos);
            Spawner.Inst.DestroyChipImmediately(this);
            // The new view spawned for the same chip is what callers get back, not this one.
            var elem = Spawner.Inst.SpawnChip(ChipOwner, string.Empty);
            if (elem != null)
            {
                int idx = 0;
                if(elem.ChipOwner.Cell != null)
                {
                    if (elem.ChipOwner.Data.show_layer > 0)
                    {
                        {
                            // Applies the same X*Y sort offset as RootSortLayer directly to the
                            // new view.
                            idx = elem.ChipOwner.Cell.Pos.X * elem.ChipOwner.Cell.Pos.Y;
                            elem.SetLayer((int)elem.ChipOwner.Data.show_layer + idx, null);
                        }
                    }
                }

                elem.Move(damagedPos);
            }
            return elem;
        }

        protected override void OnDrop(Vector2 from, Vector2 to)
        {
            
        }


        protected override void OnPress(Vector2 pos, int? idx)
        {
            if(t_particle != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_particle, 0f, false);
            }
            
            // Without an explicit index, the chip's grade selects the effect and the animation.
            // DisplayDonuts passes its own idle variant instead.
            if (!idx.HasValue) {
                idx = ChipOwner.Grade;
            }

            string[] effArr = null;
            if(Match3Config.PressChipEffect.TryGetValue(ChipOwner.ChipId, out effArr))
            {
                t_particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance( effArr[idx.Value] , EParticleType.ChipDestroy, LayerMask.NameToLayer("ChessBoard"), this.transform.position, Spawner.Inst.Root);
                t_particle.SetRotation(Quaternion.identity);
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_particle, 4, false);
                t_particle = null;
            }

            string[] pressAnim = null;
            if (Match3Config.PressChipAnim.TryGetValue(ChipOwner.ChipId, out pressAnim)){
                m_spine.Play(pressAnim[idx.Value], false);
            }
        }

        protected override void OnSwap(Vector2 from, Vector2 to, bool successful)
        {

        }

        protected override void OnCollect(uint chipId, Vector3 to)
        {
            
        }


        protected ParticleInstance SpawnDamageEffect(Vector3 pos)
        {
            uint chipId = ChipOwner.ChipId;
            string[] eff;

            // Only multi-grade chips get a destroy effect, taken from the entry at grade + 1. A
            // chip at grade 0 uses eff[1], and an index past the array's end gives null.
            if(ChipOwner.Data.properties.multigrades && Match3Config.DestroyBlockEffect.TryGetValue(chipId, out eff))
            {
                int idx = ChipOwner.Grade + 1;
                if(idx < eff.Length)
                {
                    string effName = eff[idx];
                    if (!string.IsNullOrEmpty(effName))
                    {
                        ParticleInstance ins = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effName, EParticleType.ChipDestroy, LayerMask.NameToLayer("ChessBoard"), pos, Spawner.Inst.Root);
                        ins.SetRotation(Quaternion.identity);
                        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(ins, 4f, false);
                        return ins;
                    }
                }
            }

            return null;
        }

      
    }
}
