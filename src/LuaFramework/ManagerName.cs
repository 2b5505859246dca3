/*
 * Defines the string keys under which StartUpCommand registers each manager with AppFacade, so
 * that registration and later lookups share one spelling. Several keys differ from their class
 * names, so code must look managers up through these constants and not by type name.
 */
using System.Security.Cryptography;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    public class ManagerName
    {
        public const string Lua = "LuaManager";
        public const string Game = "GameManager";
        /// <summary>
        /// This key is "TimeManager", not the TimerManager class name.
        /// </summary>
        public const string Timer = "TimeManager";
        public const string Sound = "SoundManager";
        public const string Panel = "PanelManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResourceManager";
        public const string Thread = "ThreadManager";
        public const string ObjectPool = "ObjectPoolManager";
        /// <summary>
        /// Login and LoginManager hold the same string, so both refer to a single registration key.
        /// </summary>
        public const string Login = "LoginManager";
        public const string NetManager = "NetManagertoLua";
        public const string GameConfig = "GameConfigManager";
        public const string EntityManager = "EntityManagerToLua";
        public const string LocalDatabase = "LocalDatabaseManager";
        public const string CinemaManager = "StoryManagerToLua";
        public const string TaskManager = "TaskManager";
        public const string BuildingManager = "BuildingManager";
        public const string TutorialManager = "TutorialManager";
        public const string CharacterManager = "CharacterManager";
        public const string LoginManager = "LoginManager";
        public const string SceneLoaderManager = "SceneLoaderManager";
    }
}
