/*
 * Holds application-wide settings: compile-time constants for names, directories and frame rate,
 * two static switches for how Lua code is loaded, and a root path worked out at runtime.
 */
using UnityEngine;

namespace LuaFramework
{
    public class AppConst
    {
        /// <summary>
        /// lua代码是否采用字节码形式
        /// </summary>
        public static bool LuaByteMode = false;

        public const int TimerInterval = 1;
        public const int GameFrameRate = 30;        //游戏帧频


        public const string AppName = "LuaFramework";               //应用程序名称
        public const string AssetDir = "StreamingAssets";           //素材目录 
        public const string LuaTempDir = "Temp/";                   //临时目录
        public const string AppPrefix = AppName + "_";              //应用程序前缀
        /// <summary>
        /// This is static rather than const, so it can be changed at runtime. LuaLoader reads it
        /// once, in its constructor.
        /// </summary>
        public static bool LuaBundleMode = true;                    //Lua代码AssetBundle模式

        public const string OutPutDir = "./OutPut";     //C#代码导出目录

        public const string ProjectLuaRootPath = "LuaFramework/Lua/"; //框架Lua代码根目录

        /// <summary>
        /// 框架根目录
        /// </summary>
        public static string FrameworkRoot
        {
            get
            {
                // Example: if dataPath ends in "/Assets", this yields that path followed by
                // "/LuaFramework".
                return Application.dataPath + "/" + AppName;
            }
        }
    }
}
