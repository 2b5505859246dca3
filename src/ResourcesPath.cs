/*
 * Where the game keeps files on the device: the writable folder, the bundles installed or downloaded into it, and the
 * content the level editor reads and writes.
 */
using UnityEngine;

public static class ResourcesPath
{
    /// <summary>Writable folder of the application (no trailing separator).</summary>
    public static string localPath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>Installed and downloaded bundles (ends with a separator).</summary>
    public static string localBundlePath
    {
        get { return string.Format("{0}/{1}/", localPath, ResourcesSetting.BundleFolder); }
    }

    /// <summary>The editor's level files live below this folder (ends with a separator).</summary>
    public static string AppContentPath
    {
        get { return string.Format("{0}/AppContent/", localPath); }
    }

    public static string AppContentBundlePath
    {
        get { return string.Format("{0}{1}/", AppContentPath, ResourcesSetting.BundleFolder); }
    }
}
