/*
 * Shows a plain coloured chip. On spawn it queues an action run with an empty animation name. On
 * destruction it either removes the view at once, or plays a per-chip destroy particle followed by
 * the base disappear.
 */
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipColor : DisplayChip
    {
        protected override void OnSpawn()
        {
            var action = AccquireActionQueue(false, true);
            action.RunAnim(string.Empty, false);

            base.OnSpawn();
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            // Removal is immediate when there is no delay, or when the chip was collected for any
            // destroy type other than DevoteToSpawnBonus.
            if(delay == 0 || (param != null && param.Collected && param.DestroyType != eCellDestroyType.DevoteToSpawnBonus))
            {
                Spawner.Inst.DestroyChipImmediately(this);
            }else
            {
                // Bomb, rainbow and spawn-bonus destructions, and a null param, skip the default
                // particle but still run the base disappear.
                if (param != null && (param.DestroyType != eCellDestroyType.DevoteToSpawnBonus 
                    && param.DestroyType != eCellDestroyType.DestroyByBomb 
                    && param.DestroyType != eCellDestroyType.DestroyByRainbow)) 
                {
                    uint id = ChipOwner.ChipId;
                    string effName;
                    if (Match3Config.DestroyChipDefaultEffect.TryGetValue(id, out effName))
                    {
                        var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effName, EParticleType.ChipDestroy, LayerMask.NameToLayer("ChessBoard"));
                        particle.SetParent(Spawner.Inst.Root);
                        particle.SetPostion(this.transform.position);
                        particle.SetRotation(Quaternion.identity);
                        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f, false);
                    }
                }
                base.OnDestroyed(delay, param);
            }
        }
    }
}
