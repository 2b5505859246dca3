/*
 * Map tile that can be swapped in. When a replacement prefab is set, InitTile hides this sprite
 * and shows an instance of that prefab in its place, and ChangeTile later fades this sprite back
 * in.
 */
using DG.Tweening;

namespace IxneLix.Match3
{
    using Common;
    using UnityEngine;
    using Spine.Unity;

    public class Road : SpecialElement
    {
        public SkeletonAnimation animation;

        public GameObject oldObj;
        public override void InitTile()
        {
            if (element == null)
            {
                element = GetComponent<MapElement>();
            }
            if (oldObj != null)
            {
                // Alpha 0 hides the sprite without disabling it, so the DOColor tween to white in
                // ChangeTile brings it back over 1.2 seconds.
                GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                var newone = Instantiate(oldObj, transform);
                // A sorting order two below the element's renderer draws the copy underneath it.
                newone.GetComponent<Renderer>().sortingOrder = element.renderer.sortingOrder-2;
            }
        }

        public override void OnLoad()
        {

        }

        public override void OnUnload()
        {

        }

        public override void ChangeTile()
        {
            transform.GetComponent<SpriteRenderer>().DOColor(Color.white,1.2f);
        }

        public override void OnChanged()
        {
        }
    }
}
