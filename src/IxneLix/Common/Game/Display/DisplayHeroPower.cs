/*
 * Shows the hero power's icon as a spine at the local origin of the spawner's hero-power root. The
 * spine goes back to the SpineManager cache when this singleton is destroyed.
 */
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayHeroPower : SingletonDestroyOnLoad<DisplayHeroPower>
    {
        private SpineInstance _spine;
        public DisplayHeroPower() { }
        public void Initialize(HeroPower heroPower)
        {
            // No icon is made when heroPower is null or has no hero_icon, and _spine then stays
            // null.
            if (heroPower != null && !string.IsNullOrEmpty(heroPower.Data.hero_icon))
            {
                SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(heroPower.Data.hero_icon, ESpineType.Cell,
                    LayerMask.NameToLayer("ChessBoard"));
                if (spine != null)
                {
                    spine.SetParent(Spawner.Inst.HeroPowerRoot);
                    spine.SetLocalPostion(Vector3.zero);
                    spine.SetScale(Vector3.one);
                    _spine = spine;
                }
            }
        }

        public override void OnDestroy()
        {
            if (_spine != null)
            {
                // Handing the spine to the cache and clearing the field means a second OnDestroy
                // does nothing.
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_spine);
                _spine = null;
            }
        }
    }
}
