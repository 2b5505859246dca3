// Stand-in for the Unity engine: Time, Debug (to the console) and the logging types.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime, s_SceneStart;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        public static float time => s_InFixed ? s_FixedTime : s_Time;
        public static float timeSinceLevelLoad => s_Time - s_SceneStart;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedTime => s_FixedTime;
        /// <summary>
        /// This returns fixedTime, which follows timeScale, whereas Unity's fixedUnscaledTime does
        /// not depend on timeScale.
        /// </summary>
        public static float fixedUnscaledTime => s_FixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        /// <summary>
        /// This returns the raw frame delta, whereas Unity smooths deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime => s_DeltaTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;
        public static int renderedFrameCount => s_FrameCount;
        /// <summary>Seconds since the start, as the frame loop counts them (unscaled).</summary>
        public static float realtimeSinceStartup => s_UnscaledTime;
        public static float captureFramerate { get; set; }
        public static bool inFixedTimeStep => s_InFixed;
        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = s_SceneStart = 0f;
            s_FrameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        void Log(LogType logType, object message);
        void Log(object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        /// <summary>
        /// Only logEnabled is checked and filterLogType is ignored, whereas Unity's Logger drops
        /// log types that filterLogType excludes.
        /// </summary>
        public void Log(LogType logType, object message) { if (logEnabled) Debug.Write(logType, message, null); }
        public void Log(object message) => Log(LogType.Log, message);
        public void LogError(string tag, object message) => Log(LogType.Error, tag + ": " + message);
        public void LogException(Exception exception) => Debug.LogException(exception);
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>
        /// This is always true here, whereas Unity gives true only in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        /// <summary>
        /// The context object is ignored, whereas in Unity it links the console entry to that
        /// object in the Editor.
        /// </summary>
        internal static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type + ": ";
            var w = type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error;
            lock (typeof(Debug)) w.WriteLine(prefix + text);
            Application.RaiseLog(text, type == LogType.Exception && message is Exception e ? e.StackTrace : "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), null);
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args), context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), null);
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args), context);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context);
        public static void LogAssertion(object message) => Write(LogType.Assert, message, null);
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }
        [Conditional("UNITY_ASSERTIONS")] public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args), null); }
        /// <summary>
        /// DrawLine, DrawRay and Break have empty bodies here, whereas in Unity they draw lines in
        /// the Scene view or pause the Editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
