/*
 * Defines a column/row pair and a single isometric map cell. A GridElement keeps its pivot and
 * size, derives its four rhombus vertices from them, and holds seven layer slots twice over. The
 * Real plane uses public fields and the Virtual plane uses private ones; both are reached through
 * the two-key indexer. Each layer also has a proxy GameObject, a bind type and a loaded flag, kept
 * in three arrays of length 7 indexed by the layer's integer value. ConfirmElements commits the
 * Virtual plane into the Real one and empties it.
 */
using UnityEngine;
using IxneLix.Common.Config;
using LuaFramework;

/// <summary>
/// X is the column and Y the row, as GridContainer computes index = Y * col + X.
/// </summary>
public struct GridIndex
{
    public int X;
    public int Y;

    public GridIndex(int x, int y)
    {
        X = x;
        Y = y;
    }
}

[System.Serializable]
public class GridElement
{
    public float diagonal;
    public float side;
    //方格层次划分
    public int basicTileLayerID;//地砖ID
    public int basicBuildingLayerID;//建筑层ID
    /// <summary>
    /// Set by GridContainer.CreateGrid to the cell's row-major position j * col + i.
    /// </summary>
    public int elementID;
    public bool starBuildingMark = false;
    //方格可用信息
    public bool available;
    //方格中心点
    public Vector3 pivot;
    public bool PathTest;
    
    /// <summary>
    /// The three arrays are allocated with length 7 in the constructor and indexed by
    /// (int)EMapGridLayer, so a layer value outside 0..6 throws IndexOutOfRangeException in the
    /// accessors below.
    /// </summary>
    public GameObject[] _proxy;
    public EMapGridLayerBindType[] _bindTypes;
    public bool[] _loadedState;

    public MapElement firstTile;
    public MapElement secondTile;
    public MapElement thirdTile;
    public MapElement fourthTile;
    public MapElement building;
    public MapElement firstDecorate;
    public MapElement secondDecorate;

    /// <summary>
    /// Virtual-plane counterparts of the seven Real fields, in the same layer order. They are
    /// reachable only through the indexer, and ConfirmElements moves them into the Real fields.
    /// </summary>
    private MapElement virtural1;
    private MapElement virtural2;
    private MapElement virtural3;
    private MapElement virtural4;
    private MapElement virtural5;
    private MapElement virtural6;
    private MapElement virtural7;

    /// <summary>
    /// CreateGrid passes its decreasing short.MinValue-based value as tileLayer and its
    /// short.MaxValue-based value as buildingLayer.
    /// </summary>
    public GridElement(float _diagonal,float _side, Vector3 _pivot, bool _available, int tileLayer ,int buildingLayer,int _elementID)
    {
        elementID = _elementID;
        diagonal = _diagonal;
        side = _side;
        available = _available;
        pivot = _pivot;
        basicTileLayerID = tileLayer;
        basicBuildingLayerID = buildingLayer;
        _proxy = new GameObject[7];
        _bindTypes = new EMapGridLayerBindType[7];
        _loadedState = new bool[7];
    }

    /// <summary>
    /// The vertices form a rhombus twice as wide as it is tall. Top and bottom sit diagonal/2 above
    /// and below the pivot; left and right sit a full diagonal to either side. With pivot (0, 0, 0)
    /// and diagonal 2, bottom is (0, -1, 0) and right is (2, 0, 0).
    /// </summary>
    public Vector3 bottom
    {
        get { return new Vector3(pivot.x, pivot.y-diagonal / 2,pivot.z); }
    }
    public Vector3 top
    {
        get { return new Vector3(pivot.x, pivot.y + diagonal / 2,pivot.z); }
    }
    public Vector3 left
    {
        get { return new Vector3(pivot.x - diagonal, pivot.y, pivot.z); }
    }
    public Vector3 right
    {
        get { return new Vector3(pivot.x + diagonal, pivot.y, pivot.z); }
    }

    public bool GetLoadedState(EMapGridLayer layer)
    {
        return _loadedState[(int) layer];
    }

    public void SetLoadedState(EMapGridLayer layer,bool state)
    {
        _loadedState[(int) layer] = state;
    }

    public GameObject GetProxy(EMapGridLayer layer)
    {
        return _proxy[(int) layer];
    }

    public void SetProxy(EMapGridLayer layer,GameObject obj)
    {
        _proxy[(int) layer] = obj;
    }

    public EMapGridLayerBindType GetBindType(EMapGridLayer layer)
    {
        return _bindTypes[(int) layer];
    }

    public void SetBindType(EMapGridLayer layer,EMapGridLayerBindType bindType)
    {
        _bindTypes[(int) layer] = bindType;
    }
    
    /// <summary>
    /// Maps a layer and a plane to one of the fourteen slot fields. An unlisted layer or plane
    /// returns null on get and is ignored on set.
    /// </summary>
    public MapElement this[EMapGridLayer type,MapElementPlanes planes]
    {
        get
        {
            switch (planes)
            {
                case MapElementPlanes.Real:
                    switch (type)
                    {
                        case EMapGridLayer.ML_FirstTile:
                            return firstTile;
                        case EMapGridLayer.ML_SecondTile:
                            return secondTile;
                        case EMapGridLayer.ML_ThirdTile:
                            return thirdTile;
                        case EMapGridLayer.ML_FourthTile:
                            return fourthTile;
                        case EMapGridLayer.ML_Building:
                            return building;
                        case EMapGridLayer.ML_FirstDecorate:
                            return firstDecorate;
                        case EMapGridLayer.ML_SecondDecorate:
                            return secondDecorate;
                    }
                    break;
                case MapElementPlanes.Virtual:
                    switch (type)
                    {
                        case EMapGridLayer.ML_FirstTile:
                            return virtural1;
                        case EMapGridLayer.ML_SecondTile:
                            return virtural2;
                        case EMapGridLayer.ML_ThirdTile:
                            return virtural3;
                        case EMapGridLayer.ML_FourthTile:
                            return virtural4;
                        case EMapGridLayer.ML_Building:
                            return virtural5;
                        case EMapGridLayer.ML_FirstDecorate:
                            return virtural6;
                        case EMapGridLayer.ML_SecondDecorate:
                            return virtural7;
                    }
                    break;
            }
            return null;
        }
        set
        {
            switch (planes)
            {
                case MapElementPlanes.Real:
                    switch (type)
                    {
                        case EMapGridLayer.ML_FirstTile:
                            firstTile = value;
                            break;
                        case EMapGridLayer.ML_SecondTile:
                            secondTile = value;
                            break;
                        case EMapGridLayer.ML_ThirdTile:
                            thirdTile = value;
                            break;
                        case EMapGridLayer.ML_FourthTile:
                            fourthTile = value;
                            break;
                        case EMapGridLayer.ML_Building:
                            building = value;
                            break;
                        case EMapGridLayer.ML_FirstDecorate:
                            firstDecorate = value;
                            break;
                        case EMapGridLayer.ML_SecondDecorate:
                            secondDecorate = value;
                            break;
                    }
                    break;
                case MapElementPlanes.Virtual:
                    switch (type)
                    {
                        case EMapGridLayer.ML_FirstTile:
                            virtural1 = value;
                            break;
                        case EMapGridLayer.ML_SecondTile:
                            virtural2 = value;
                            break;
                        case EMapGridLayer.ML_ThirdTile:
                            virtural3 = value;
                            break;
                        case EMapGridLayer.ML_FourthTile:
                            virtural4 = value;
                            break;
                        case EMapGridLayer.ML_Building:
                            virtural5 = value;
                            break;
                        case EMapGridLayer.ML_FirstDecorate:
                            virtural6 = value;
                            break;
                        case EMapGridLayer.ML_SecondDecorate:
                            virtural7 = value;
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Copies each Virtual slot into its Real slot, then clears the Virtual slot. The copy must
    /// come first, or the Real slot would receive null. The loop casts 0..6 to EMapGridLayer, so
    /// only layers with those values are moved.
    /// </summary>
    public void ConfirmElements()
    {
        for (int i = 0; i < 7; i++)
        {
            this[(EMapGridLayer)i, MapElementPlanes.Real] = this[(EMapGridLayer)i, MapElementPlanes.Virtual];
            this[(EMapGridLayer) i, MapElementPlanes.Virtual] = null;
        }
    }

    public void ChangeAvailable(bool state)
    {
        available = state;
    }
}
