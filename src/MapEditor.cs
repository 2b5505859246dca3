using System.Collections.Generic;
using UnityEngine;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MapEditor : MonoBehaviour
{
    public enum EditorMode
    {
        Quest = 1,
        Resident,
        Road
    }


    [HideInInspector]
    public int col;
    [HideInInspector]
    public int row;
    [HideInInspector]
    public float diagonal;

    public EditorMode mode;
    public Dictionary<int, GridElement> test;
    [HideInInspector]
    public GridContainer gridContainer;

    [HideInInspector]
    public MapDataWithQuest mapDataWithQuest;
    [HideInInspector]
    public MapDistrictManifest districtManifest;
    [HideInInspector]
    public RoadManifest roadManifest;

    [HideInInspector]
    public List<int> navPointIndexs;

    [NonSerialized]
    public QuestMapArea currentQuestArea;
    [NonSerialized]
    public QuestMapStep currentQuestStep;
    [NonSerialized]
    public MapDistrict currentMapDistrict;
    [NonSerialized]
    public MapRoad currentMapRoad;

    [HideInInspector]
    public int availableMode;
    [HideInInspector]
    public bool showAvailable;
    [HideInInspector]
    public bool showType;
    [HideInInspector]
    public int showTypeIndex;
    [HideInInspector]
    public bool SelectGridForQuestArea;

    public static GameObject CurrentSelectObj = null;

    public static int AdjustLayerNum = 100;

    private static int angle = 30;

    public float side
    {
        get { return diagonal / Mathf.Cos(tileRad); }
    }

    public static float tileRad
    {
        get { return Mathf.Atan(Mathf.Sin(angle * Mathf.Deg2Rad)); }
    }

    public object DirectionInfo { get; private set; }

    void Start()
    {
    }
}
