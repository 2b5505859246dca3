namespace LuaFramework
{
    public enum eGameState
    {
        /// <summary>
        /// 游戏/子游戏初始化
        /// </summary>
        Initialize = 0,    

        /// <summary>
        /// 检查游戏/子游戏逻辑更新（例如，lua文件)
        /// </summary>
        UpdateRes,

        /// <summary>
        /// 准备登陆状态
        /// </summary>
        Login,            

        /// <summary>
        /// 进入逻辑状态
        /// </summary>
        GameLogic         
    }
}
