//各模块接口合集

public delegate void CallbackOnChanged(SpecialElement tile);
/// <summary>
/// These delegates are shared across modules, and a handler must match their parameters exactly.
/// For example, a DraggingCallback takes a single Vector2 position.
/// </summary>
public delegate void DraggingCallback(UnityEngine.Vector2 pos);
public delegate void CallbackOnRemove(IxneLix.Match3.WeedBase weed);
public delegate void CheckBuildingCallback(int time, int duration);
public delegate void DoneBuildingCallback();
public delegate void DragCallback();
public delegate void LoadTextureCallback(UnityEngine.Texture2D texture);
public delegate void SetLayerDelegate();
