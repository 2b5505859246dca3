/// <summary>
/// 路点类型,顺序要和表现的图标相对应
/// </summary>
public enum DirectionType
{
    /// <summary>
    /// Members count up from 0: Up 0, Down 1, Left 2, Right 3.
    /// </summary>
    Up = 0,
    Down,
    Left,
    Right,
}

public enum EPortalType
{
    None,
    In,
    Out,
}
