// Stand-in for the Unity engine: the host's side of the engine - not a Unity API. The Player and the tests set the
// paths and the screen here, drive the frame loop, feed input and map host names for the networking.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_DataPath, s_PersistentDataPath;

        /// <summary>The project's Assets folder: UNITY_DATA_PATH, else the nearest "Assets" folder above the program.</summary>
        public static string DataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                var env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return s_DataPath = Path.GetFullPath(env);
                for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                {
                    var a = Path.Combine(d.FullName, "Assets");
                    if (Directory.Exists(a)) return s_DataPath = a;
                }
                return s_DataPath = Path.GetFullPath("Assets");
            }
            set => s_DataPath = value;
        }

        /// <summary>Writable folder outside the repository: UNITY_PERSISTENT_DATA_PATH, else ~/.config/unity3d/Company/Product.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_PersistentDataPath != null) return s_PersistentDataPath;
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return s_PersistentDataPath = env;
                return s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", CompanyName, ProductName);
            }
            set { s_PersistentDataPath = value; PlayerPrefs.Forget(); }
        }

        public static string CompanyName = "DefaultCompany";
        public static string ProductName = "Game";
        public static string Identifier = "com.DefaultCompany.Game";
        public static string Version = "1.0.0";
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        public static bool QuitRequested;
        /// <summary>Frame length used by Frame() with no argument.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Host-style name mapping for the engine's networking (WWW, UnityWebRequest): host name -> address.</summary>
        public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Raised when a scene has been created, before its sceneLoaded event: the host creates the scene's objects here.</summary>
        public static event Action<Scene> SceneBuilding;
        internal static void RaiseSceneBuilding(Scene s) => SceneBuilding?.Invoke(s);

        /// <summary>Names of the scenes in build order (for buildIndex and LoadScene(int)).</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Destroys every object and starts again from an empty scene (between tests).</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Resources.Reset();
            QuitRequested = false;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame() => Frame(FrameTime);
        public static void Frame(float dt)
        {
            Engine.InFrame = true;
            try
            {
                SceneManager.ProcessPendingLoads();
                Time.s_FrameCount++;
                Time.s_UnscaledDeltaTime = dt;
                Time.s_UnscaledTime += dt;
                float scaled = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
                Time.s_DeltaTime = scaled;
                Input.BeginFrame();

                // fixed steps
                float target = Time.s_Time + scaled;
                while (Time.timeScale > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= target + 1e-6f)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    try
                    {
                        Engine.RunStarts();
                        Engine.Broadcast("FixedUpdate");
                        Coroutines.Resume(2);
                    }
                    finally { Time.s_InFixed = false; }
                }
                Time.s_Time = target;

                Engine.RunStarts();
                Engine.Broadcast("Update");
                Coroutines.Resume(0);
                Invokes.Run();
                Engine.RunStarts();
                Engine.Broadcast("LateUpdate");
                foreach (var op in Engine.PendingOperations.ToArray()) if (op.Poll()) Engine.PendingOperations.Remove(op);
                Canvas.SendWillRenderCanvases();
                Camera.Cull();
                Engine.Broadcast("OnGUI");
                Coroutines.Resume(1);
                Engine.ProcessDestroyQueue(true);
            }
            finally { Engine.InFrame = false; }
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunFrames(int count, float dt) { for (int i = 0; i < count; i++) Frame(dt); }
        /// <summary>Runs frames until the condition holds; false if it didn't within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }
        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void RunSeconds(float seconds)
        {
            int n = Mathf.CeilToInt(seconds / FrameTime);
            RunFrames(n);
        }

        /// <summary>Pause/focus messages of the application (OnApplicationPause / OnApplicationFocus).</summary>
        public static void SetPaused(bool paused) => Engine.BroadcastAll("OnApplicationPause", paused);
        public static void SetFocus(bool focus) { Engine.BroadcastAll("OnApplicationFocus", focus); Application.RaiseFocus(focus); }

        // ---- input
        public static void SetMousePosition(Vector3 position) => Input.s_MousePosition = position;
        public static void SetMouseButton(int button, bool down) => Input.s_NextButtons[button] = down;
        public static void SetKey(KeyCode key, bool down) { if (down) Input.s_NextKeys.Add(key); else Input.s_NextKeys.Remove(key); }
        public static void SetTouches(params Touch[] touches) => Input.s_Touches = touches ?? new Touch[0];
        public static void SetAxis(string name, float value) => Input.s_Axes[name] = value;
    }
}
