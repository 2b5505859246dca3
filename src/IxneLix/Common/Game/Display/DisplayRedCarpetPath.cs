/*
 * Fades out the path tiles left behind by a red carpet. Each destroyed path tile is parked in a
 * static list shared by every instance. When a tile flagged isEnd is destroyed, all parked tiles
 * fade one after another and are then removed through the base. The end-type chip fades after the
 * whole list and then clears it. Respawned objects leave the list and get their sprite alpha reset
 * to 1.
 */
namespace IxneLix.Common.Game.Display
{
    using DG.Tweening;
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using System;
    using IxneLix.Common.Utility;
    using System.Collections.Generic;
    using UnityEngine;

    public class DisplayRedCarpetPath : DisplayChip
    {
        /// <summary>
        /// Static, so it is shared by every instance and keeps its entries until an end-type chip
        /// clears it.
        /// </summary>
        private static List<DisplayRedCarpetPath> list = new List<DisplayRedCarpetPath>();
        private SpriteRenderer render;
        private float delay = 0.2f;
        private float duringInterval = 0.25f;
        protected override void OnSpawn()
        {
            list.Remove(this);
            // Also drops entries whose Unity objects have been destroyed, because Unity's == null
            // is true for them.
            list.RemoveAll(p => p == null);
            if (m_spine.SpineObj)
            {
                render = m_spine.SpineObj.GetComponent<SpriteRenderer>();
                if (render.color.a != 1)
                {
                    var col = render.color;
                    col.a = 1;
                    render.color = col;
                }
            }
            base.OnSpawn();
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            if (ChipOwner.ChipType == EChipType.CT_RedCarpetPath)
            {
                list.Add(this);
                if ((this.ChipOwner as ChipRedCarpetPath).isEnd)
                {
                    for (int i = 0, max = list.Count; i < max; i++)
                    {
                        var displayCarpetPath = list[i];
                        var sprite = displayCarpetPath.m_spine.SpineObj.GetComponent<SpriteRenderer>();
                        // Tile i starts fading after 0.2 + 0.25 × (i + 1) s; for example, the
                        // third tile (i = 2) starts at 0.95 s and finishes 0.25 s later.
                        var tweener = sprite.DOFade(0, duringInterval).SetDelay(delay + (duringInterval * (i + 1)));
                        tweener.onComplete = displayCarpetPath.DestroyFaded;
                    }
                }
            }
            else if(ChipOwner.ChipType == EChipType.CT_RedCarpetEnd)
            {
                var sprite = m_spine.SpineObj.GetComponent<SpriteRenderer>();
                // The end piece waits 0.25 × list.Count s, so 1 s for four parked tiles. The base
                // removal and the list clear wait until its fade completes.
                var tweener = sprite.DOFade(0, duringInterval).SetDelay(duringInterval * list.Count);
                tweener.onComplete = () =>
                {
                    base.OnDestroyed(delay, param);
                    list.Clear();
                };
            }
        }

        /// <summary>
        /// Completes a faded tile's removal through the base with default arguments.
        /// </summary>
        private void DestroyFaded()
        {
            base.OnDestroyed();
        }
    }
}
