/// <summary>
/// Shared enums for action kinds, asset path and loader sources, effect attach modes and spaces,
/// config formats, cell wall sides and placeholder conditions. Code relies on the explicit numbers.
/// </summary>
public enum ActionType
{
    Static = 0,
    Navigation = 1,
    Dialogue = 2,
    Animation = 3,
}

public enum AssetPathType
{
    Type_Default = 0,
    Type_StreamingAssets = 1,
    Type_StreamingAssetsBundle = 2,
    Type_Local = 3,
    Type_LocalBundle = 4,
    Type_RunAssets = 5,
}

public enum EAttachMode
{
    Spawn = 0,
    UserBone = 1,
    Follow = 2,
    AttachWeapon = 3,
    BoneUnFollow = 4,
    UserBone2 = 5,
    /// <summary>
    /// None is 6, not 0, so a default EAttachMode field holds Spawn.
    /// </summary>
    None = 6,
}

public enum ECellwallDir
{
    /// <summary>
    /// The sides run clockwise from 0, so (side + 2) % 4 gives the opposite wall, for example top 0
    /// to bottom 2.
    /// </summary>
    top = 0,
    right = 1,
    bottom = 2,
    left = 3,
}

public enum EFxType
{
    Entity = 0,
    World = 1,
    UI = 2,
    MainCamera = 3,
}

public enum EGameConfigLoaderType
{
    FromXml = 0,
    FromDat = 1,
}

public enum ELoaderType
{
    LoaderType_Local = 0,
    LoaderType_AssetBundle = 1,
    LoaderType_www = 2,
}

public enum GreetCondition
{
    None = 0,
}

public enum TappedCondition
{
    None = 0,
}

public enum MoveDirection
{
    Up = 0,
    Down = 1,
}
