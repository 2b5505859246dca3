// Stand-in for the engine's player: the host's part and no more. It sets up the engine stand-in, loads the launch
// scene, builds each scene's placed objects when it loads (the scenes' content, which the engine would read from the
// scene files: named objects with the engine component they are found by, and the game components the scenes hold),
// and runs the frame loop until the game quits or the given number of frames has run.
//   mono Player.exe [--frames N] [--data <Assets folder>] [--host NAME=ADDRESS[:PORT]]... [--editor]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public const string LaunchScene = "LaunchGame";
    /// <summary>The scene that the launch scene's LauncherGame opens (an editor build's launch scene, --editor): the level
    /// editor. Empty: the launch scene holds no LauncherGame and the game starts.</summary>
    public static string EditorScene = string.Empty;

    /// <summary>Each scene's objects: name, then the types of its components (looked up by name, as a scene file names them),
    /// "field=Object" for a reference the scene file holds (to that object, or its component of the field's type), or
    /// "view:Path" for an object that is an instance of a view under Resources.</summary>
    static readonly string[][] s_GameScene =
    {
        new[] { "GeneralInput", "IxneLix.Common.Game.GeneralInput" },
        new[] { "Root" }, new[] { "HeroPowerRoot" }, new[] { "Mask", "UnityEngine.SpriteMask" },
        new[] { "GamePanel", "view:UI/GamePanel" },
        new[] { "Match3Game", "IxneLix.Common.Game.Display.Match3Game",
            "Root=Root", "HeroPowerRoot=HeroPowerRoot", "chessboardMask=Mask", "GamePanel=GamePanel" },
    };
    static readonly Dictionary<string, string[][]> s_Scenes = new Dictionary<string, string[][]>
    {
        { LaunchScene, new[] { new[] { "UpdateProxy", "UpdateProxy" }, new[] { "BuglySDK", "BuglySDK" } } },
        { "MetaGame", new[] { new[] { "TileContent" }, new[] { "TempContent" }, new[] { "MapManager", "MapManager", "cam=Main Camera" },
            new[] { "GoldFinger", "view:UI/GoldFinger" } } },
        { "Portrait_Game", s_GameScene },
        { "Landscape_Game", s_GameScene },
    };
    /// <summary>Every scene whose name starts with "LevelEditor": the level editor's objects.</summary>
    static readonly string[][] s_EditorScene = { new[] { "EditorScene", "view:EditorUI/EditorScene" } };

    static int Main(string[] args)
    {
        int frames = -1;
        if (args.Contains("--editor")) EditorScene = "LevelEditor";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            if (args[i] == "--data") EngineHost.DataPath = args[i + 1];
            if (args[i] == "--host") { var h = args[i + 1].Split('='); EngineHost.Hosts[h[0]] = h[1]; }
        }
        Start();
        // in real time, as the engine runs: the game's waits (the login's 15 s) are the network's too
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int n = 0; frames < 0 || n < frames; n++)
        {
            if (EngineHost.QuitRequested) break;
            EngineHost.Frame();
            int ahead = (int)((n + 1) * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
        // as the engine exits: every object is destroyed (GameManager closes Lua), then the process ends with the threads
        // the game left running (the socket session's)
        EngineHost.Reset();
        Environment.Exit(0);
        return 0;
    }

    /// <summary>Hooks the scene building and loads the launch scene (it is built on the next frame).</summary>
    public static void Start()
    {
        System.Reflection.Assembly.Load("Game");
        EngineHost.SceneBuilding -= BuildScene;
        EngineHost.SceneBuilding += BuildScene;
        SceneManager.LoadScene(LaunchScene);
    }

    public static void BuildScene(Scene scene)
    {
        Debug.Log("Player: scene " + scene.name);
        BuildUIRoot();
        // where a scene's default camera stands, looking at the scene's plane; the town's taps reach its colliders
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        if (scene.name == "MetaGame") { AddComponent(camera, "CameraController"); camera.AddComponent<Physics2DRaycaster>(); }
        string[][] objects;
        if (scene.name.StartsWith("LevelEditor")) objects = s_EditorScene;
        else if (!s_Scenes.TryGetValue(scene.name, out objects)) return;
        if (scene.name == LaunchScene && EditorScene.Length > 0) objects = objects.Append(new[] { "LauncherGame", "LauncherGame" }).ToArray();
        if (objects == s_GameScene) AddComponent(camera, "Resolution");
        // as the engine loads a scene: every object with its components and references first, then awake
        var built = new Dictionary<string, GameObject> { { camera.name, camera } };
        foreach (var o in objects)
        {
            var view = o.Skip(1).Where(x => x.StartsWith("view:"))
                .Select(x => Resources.Load<GameObject>(x.Substring(5))).FirstOrDefault();
            if (view == null && o.Any(x => x.StartsWith("view:"))) Debug.LogError("Player: no view for " + o[0]);
            var go = view != null ? UnityEngine.Object.Instantiate(view) : new GameObject();
            go.name = o[0];
            go.SetActive(false);
            built[o[0]] = go;
        }
        foreach (var o in objects)
            foreach (var type in o.Skip(1).Where(x => !x.Contains(":") && !x.Contains("="))) AddComponent(built[o[0]], type);
        foreach (var o in objects)
            foreach (var reference in o.Skip(1).Where(x => x.Contains("=")))
            {
                var c = built[o[0]].GetComponents<MonoBehaviour>().Last();
                var field = c.GetType().GetField(reference.Split('=')[0],
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                var target = built[reference.Split('=')[1]];
                field.SetValue(c, field.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(field.FieldType));
            }
        var launcher = built.ContainsKey("LauncherGame") ? built["LauncherGame"].GetComponent("LauncherGame") : null;
        if (launcher != null) launcher.GetType().GetField("m_Scene_name").SetValue(launcher, EditorScene);
        foreach (var go in built.Values) go.SetActive(true);
    }

    /// <summary>The UI root the screens are put under, kept across scenes: "Canvas" with its layers "Canvas0".."Canvas3",
    /// the event system that sends it the pointer events and the UI's camera "GuiCamera".</summary>
    static void BuildUIRoot()
    {
        if (GameObject.Find("Canvas") != null) return;
        var root = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler)) { layer = 5 };
        UnityEngine.Object.DontDestroyOnLoad(root);
        for (int i = 0; i < 4; i++)
        {
            var layer = new GameObject("Canvas" + i, typeof(RectTransform)) { layer = 5 };
            var rt = (RectTransform)layer.transform;
            rt.SetParent(root.transform, false);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
        }
        var events = new GameObject("EventSystem", typeof(EventSystem));
        UnityEngine.Object.DontDestroyOnLoad(events);
        var gui = new GameObject("GuiCamera", typeof(Camera));
        gui.GetComponent<Camera>().cullingMask = 1 << 5;
        UnityEngine.Object.DontDestroyOnLoad(gui);
    }

    static void AddComponent(GameObject go, string typeName)
    {
        var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
        if (type == null) { Debug.LogError("Player: no component type " + typeName + " for " + go.name); return; }
        go.AddComponent(type);
    }
}
