/*
 * Sits on a placed map object and holds its grid layer, bind type, identifiers, footprint size,
 * owning grid data and asset path. SetLayer sets its draw order through the renderer's sorting
 * order.
 */
using System;
using UnityEngine;

[Serializable]
public class MapElement : MonoBehaviour
{
    public IxneLix.Common.Config.EMapGridLayer layer;
    public IxneLix.Common.Config.EMapGridLayerBindType type;

    public int id;
    public int groupIndex;


    [HideInInspector]
    public int colSize;
    [HideInInspector]
    public int rowSize;
    [HideInInspector]
    public bool canMove = true;

    public GridElement gridData;
    public SpriteRenderer renderer;
    public string assetsPath;
    [HideInInspector]
    public string selectTag;


    public void SetLayer(int index)
    {
        renderer.sortingOrder = index;
    }
}
