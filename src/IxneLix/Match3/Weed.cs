/*
 * Removable tile. ChangeTile shrinks it to nothing over 1.2 seconds with a back-in ease, then
 * OnChanged deactivates it, which in turn fires SpecialElement's OnUnload.
 */
using DG.Tweening;
using UnityEngine;

namespace IxneLix.Match3
{
    public class Weed : SpecialElement
    {
        public Vector3 localPos;

        public override void ChangeTile()
        {
            transform.DOScale(0, 1.2f).SetEase(Ease.InBack).OnComplete(OnChanged);
        }

        public override void InitTile()
        {
       
        }

        public override void OnChanged()
        {
            gameObject.SetActive(false);
        }

        public override void OnLoad()
        {
            
        }

        public override void OnUnload()
        {
          
        }
    }
}
