using System;
using System.IO;
using System.Reflection;
using IxneLix.Common.BI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine;

namespace Game.Tests.Town
{
    /// <summary>
    /// The town as the game joins it: the managers StartUpCommand registers on "GameManager" (those the town uses),
    /// LogicMain.Init as GameManager runs it on the first scene, and the town scene's objects (TileContent,
    /// TempContent, the camera, MapManager) that the engine scene would hold.
    /// </summary>
    static class Town
    {
        static readonly string[] Managers = { ManagerName.GameConfig, ManagerName.Game, ManagerName.BuildingManager, ManagerName.CharacterManager };

        public static GameObject Start()
        {
            EngineHost.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "town-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            EngineHost.PersistentDataPath = dir;
            // the profile lives where PlayerDataManager first looked: start each test as a new player
            var root = (string)typeof(PlayerDataManager).GetField("m_DataRoot", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            File.Delete(Path.Combine(root, "player_profile.xml"));
            if (Directory.Exists(Path.Combine(root, "task")))
                Directory.Delete(Path.Combine(root, "task"), true);
            foreach (string name in Managers)
                AppFacade.Instance.RemoveManager(name);
            var gameManager = new GameObject("GameManager");
            AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
            AppFacade.Instance.AddManager<GameManager>(ManagerName.Game);
            AppFacade.Instance.AddManager<BuildingManager>(ManagerName.BuildingManager);
            AppFacade.Instance.AddManager<CharacterManager>(ManagerName.CharacterManager);
            // analytics, as GameManager starts them (their folder is fixed on first use)
            BIHelper.Init();
            Directory.CreateDirectory(BIHelper.LogPath);
            LogicSingleton<LogicMain>.GetInstance().Init(gameManager);
            return gameManager;
        }

        /// <summary>Where grid (col, row) of the test map (8 x 3, diagonal 1) lies.</summary>
        public static Vector3 GridPos(int col, int row)
        {
            return new Vector3(col - row, col / 2f + row / 2f - 1f, 0f);
        }

        /// <summary>The town scene with its map, loaded around the camera over grid 8 (column 0), and its HUD.</summary>
        public static MapManager LoadMap()
        {
            new GameObject("TileContent");
            new GameObject("TempContent");
            // the UI root of the scene: "Canvas" with its layers Canvas0..Canvas3
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            for (int i = 0; i < 4; i++)
                new GameObject("Canvas" + i, typeof(RectTransform)).transform.SetParent(canvas.transform, false);
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            new GameObject("GuiCamera", typeof(Camera));
            var camObj = new GameObject("Main Camera") { tag = "MainCamera" };
            camObj.transform.position = GridPos(0, 1) + Vector3.back * 10f;
            var camera = camObj.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 4f;
            var cam = camObj.AddComponent<CameraController>();
            cam.enabled = false;
            var map = new GameObject("MapManager").AddComponent<MapManager>();
            map.cam = cam;
            bool loaded = false;
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, e => loaded = true);
            Assert(EngineHost.RunUntil(() => map.State == MapManager.eInitState.LoadFinished), "the map loads");
            Assert(EngineHost.RunUntil(() => loaded), "the map's first streaming finishes");
            // the town's HUD, as GameManager opens it with the town
            var hud = MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.instance.OpenUI("GameView");
            Assert(EngineHost.RunUntil(() => !hud.keepWaiting, 100), "the HUD opens");
            return map;
        }

        public static void Assert(bool condition, string what)
        {
            if (!condition)
                throw new Xunit.Sdk.XunitException("not done: " + what);
        }
    }
}
