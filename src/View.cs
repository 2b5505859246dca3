using UnityEngine;
/// <summary>
/// 横板2d游戏UI 父类
/// </summary>
public class View : Base, IView
{
    //UI消息监听
    public virtual void OnMessage(IMessage message)
    {
    }
}
