/*
 * Serializable per-cell record: a cell index, an availability flag and seven MapElementData slots,
 * one per layer, each readable and writable by integer position.
 */
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine;

[System.Serializable]
public class GridElementData
{
    public int index;
    public bool available;
    public MapElementData firstTileData;
    public MapElementData secondTileData;
    public MapElementData thirdTileData;
    public MapElementData fourthTileData;
    public MapElementData buildingData;
    public MapElementData firstDecorateData;
    public MapElementData secondDecorateData;

    public GridElementData(bool avail)
    {
        available = avail;
    }

    /// <summary>
    /// Leaves available false and every slot null.
    /// </summary>
    public GridElementData()
    {
        
    }

    /// <summary>
    /// Positions 0..6 follow the same layer order as GridElement's slots: four tiles, the building,
    /// then two decorations. Any other index returns null on get and is ignored on set.
    /// </summary>
    public MapElementData this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return firstTileData;
                case 1:
                    return secondTileData;
                case 2:
                    return thirdTileData;
                case 3:
                    return fourthTileData;
                case 4:
                    return buildingData;
                case 5:
                    return firstDecorateData;
                case 6:
                    return secondDecorateData;
            }

            return null;
        }
        set
        {
            switch (index)
            {
                case 0:
                    firstTileData = value;
                    break;
                case 1:
                    secondTileData = value;
                    break;
                case 2:
                    thirdTileData = value;
                    break;
                case 3:
                    fourthTileData = value;
                    break;
                case 4:
                    buildingData = value;
                    break;
                case 5:
                    firstDecorateData = value;
                    break;
                case 6:
                    secondDecorateData = value;
                    break;
            }
        }
    }
}
