/*
 * A special tile that InitTile makes fully transparent. ChangeTile then fades it to opaque white
 * over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Preview : SpecialElement
{
    public override void ChangeTile()
    {
        GetComponent<SpriteRenderer>().DOColor(Color.white,0.2f);
    }

    public override void InitTile()
    {
        if (element == null)
        {
             // Uses the MapElement on the same GameObject when none is assigned.
             element = GetComponent<MapElement>();
        }
        GetComponent<SpriteRenderer>().color=new Color(1,1,1,0);
    }

    public override void OnChanged()
    {
  
    }

    public override void OnLoad()
    {
       
    }

    public override void OnUnload()
    {

    }
}
