/*
 * A special tile. When it changes, it spawns a copy of the spine prefab under itself one sorting
 * order behind the element and fades its own sprite to transparent over 1.2 seconds. When the fade
 * finishes, the copy moves up to the element's sorting order. OnUnload resets the element colour
 * to white and destroys the copy.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;

public class Grass : SpecialElement
{
    
    public GameObject spine;

    GameObject obj;
    SkeletonAnimation anim;
  
    public override void ChangeTile()
    {
        obj = Instantiate<GameObject>(spine, transform);
        obj.GetComponent<SpriteRenderer>().sortingOrder = element.renderer.sortingOrder-1;
        GetComponent<SpriteRenderer>().DOColor(new Color(1,1,1,0),1.2f).OnComplete(()=> { obj.GetComponent<SpriteRenderer>().sortingOrder = element.renderer.sortingOrder; });

    }

    public override void InitTile()
    {

    }

    public override void OnChanged()
    {
       
    }

    public override void OnLoad()
    {

    }

    public override void OnUnload()
    {
        element.renderer.color = Color.white;
        Destroy(obj);
    }





}
