// Stand-in for the Google Play expansion-file (OBB) downloader plugin. Expansion files exist only on Android; the
// main file is looked for where the store puts it, and a fetch has no store to download from.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => Application.platform == RuntimePlatform.Android;

    /// <summary>The folder of the app's expansion files; null where there is none.</summary>
    public static string GetExpansionFilePath() => RunningOnAndroid() ? Path.Combine(Application.persistentDataPath, "obb") : null;

    /// <summary>The main expansion file in that folder, null if it isn't there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath)) return null;
        string main = Path.Combine(expansionFilePath, "main." + Application.version + "." + Application.identifier + ".obb");
        return File.Exists(main) ? main : null;
    }

    public static void FetchOBB() { Debug.LogWarning("GooglePlayDownloader: no store to fetch the expansion file from"); }
}
