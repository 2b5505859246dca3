/*
 * Enums that describe map cells: drawing layer, real or virtual plane, cell kind, level limit mode
 * and building construction stage.
 */
using JALDATIX;

public enum MapElementLayer
{
    FirstTile = 0,
    /// <summary>
    /// Members without a value count up from the one before, so SecondTile is 1 and Building is 4.
    /// </summary>
    SecondTile,
    ThirdTile,
    FourthTile,
    Building,

    //装饰层
    FirstDecorate,
    SecondDecorate,
}

/// <summary>
/// 地图束类型
/// </summary>
public enum MapElementPlanes
{
    Real = 0,
    Virtual = 1,
}

/// <summary>
/// 地图块类型
/// </summary>
public enum MapElementType
{
    Normal = 0,
    NavPoint,
    Weed,
    Road
}

public enum ELevelLimit
{
    none,
    limit_seconds,
    limit_steps
}

public enum BuildingState
{
    //新建建筑
    New,
    //施工期
    Building,
    //施工完成
    Done,
}
