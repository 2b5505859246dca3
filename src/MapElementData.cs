/*
 * Serializable description of one placed map element: asset path, layer, bind type, offset,
 * sorting layer and custom group order.
 */
using IxneLix.Common.Config;

[System.Serializable]
public class MapElementData
{
    public int id;

    public string assetsPath;
    public EMapGridLayer layer;
    public EMapGridLayerBindType type;
    public float offset_x;
    public float offset_y;
    public float offset_z;
    public int sortingLayer;
    //自定义组序
    public int groupIndex;
}
