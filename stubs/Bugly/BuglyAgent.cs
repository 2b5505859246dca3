// Stand-in for the Bugly crash-reporting SDK (BuglyAgent): there is no report server; once the handler is enabled, an
// unhandled exception is written to the log with the app id it would be reported under.
using System;
using UnityEngine;

public static class BuglyAgent
{
    static bool s_DebugMode;
    static string s_AppId;
    static bool s_HandlerEnabled;

    public static void ConfigDebugMode(bool enable) { s_DebugMode = enable; }

    public static void InitWithAppId(string appId) { s_AppId = appId; }

    public static void EnableExceptionHandler()
    {
        if (s_HandlerEnabled) return;
        s_HandlerEnabled = true;
        AppDomain.CurrentDomain.UnhandledException += (sender, e) => Debug.LogError("Bugly report (" + s_AppId + "): " + e.ExceptionObject);
    }
}
