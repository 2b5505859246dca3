/*
 * Entry point for startup, per-tick update and shutdown of the game logic singletons, called by
 * LogicLooper.
 */
using UnityEngine;

using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using IxneLix.MetaGame;
using LuaFramework;
using UnityObject = UnityEngine.Object;

namespace IxneLix.Match3
{
    /// <summary>
    /// 逻辑管理器，用于管理逻辑
    /// </summary>
    public class LogicMain : LogicSingleton<LogicMain>
    {
        private GameConfigManager m_ConfigManager;

        /// <summary>
        /// 逻辑初始化
        /// </summary>
        /// <param name="looper"></param>
        public void Init(GameObject looper)
        {
            // Init order is task manager, player data, player logic and conversations, then the
            // task event manager.
            LogicSingleton<TaskManager>.GetInstance().InitLogic();
            LogicSingleton<PlayerDataManager>.GetInstance().InitLogic();
            LogicSingleton<PlayerLogic>.GetInstance().InitLogic();
            LogicSingleton<ConversationManager>.GetInstance().InitLogic();
            MonoBehaviourSingle<TaskEventManager>.GetInstance().Init();
        }

        /// <summary>
        /// 每帧更新产生的变化
        /// </summary>
        /// <param name="looper"></param>
        public void TickUpdate(GameObject looper)
        {
            // Only PlayerLogic is ticked; the other managers get no per-tick update here.
            LogicSingleton<PlayerLogic>.GetInstance().UpdateLogic();
        }

        /// <summary>
        /// 逻辑退出
        /// </summary>
        public void Release()
        {
            // The release order differs from Init: task events are cleared first, then player
            // data, player logic, tasks and conversations.
            MonoBehaviourSingle<TaskEventManager>.GetInstance().Clear();
            LogicSingleton<PlayerDataManager>.GetInstance().ReleaseLogic();
            LogicSingleton<PlayerLogic>.GetInstance().ReleaseLogic();
            LogicSingleton<TaskManager>.GetInstance().ReleaseLogic();
            LogicSingleton<ConversationManager>.GetInstance().ReleaseLogic();
        }
    }
}
