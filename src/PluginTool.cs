/*
 * Wraps an Android Java plugin object behind a lazily created singleton, turning each C# call into
 * an AndroidJavaObject call on a Java method named by string. The instance getter builds the Java
 * object and runs its Init once; obj_Activity rebuilds the object if the field is ever null. Most
 * wrappers pass arguments straight through, while several catch Java exceptions and return a
 * fallback such as 0, -1, 100, false or an empty string. Local file helpers and version parsing
 * run purely in C#.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class PluginTool
{
    protected static PluginTool mInst = null;
    private AndroidJavaObject m_Obj_Activity;
    /// <summary>
    /// Every call goes to methods of this Java class, so the method-name strings throughout must
    /// match it exactly.
    /// </summary>
    const string PluginName = "com.dorsator.plugintool.PluginTool";

    /// <summary>
    /// Cached CPU text; empty means it has not yet been fetched successfully.
    /// </summary>
    private string mCpuInfo = string.Empty;
    private int mCpuFreq = 0;

    /// <summary>
    /// Held for callers; the class itself never reads or writes it outside the property.
    /// </summary>
    private int mVersionCode = 0;

    private AndroidJavaObject obj_Activity
    {
        get
        {
            if (null == m_Obj_Activity)
            {
                m_Obj_Activity = new AndroidJavaObject(PluginName);
            }

            return m_Obj_Activity;
        }
    }

    public int VersionCode
    {
        get
        {
            return mVersionCode;
        }
        set
        {
            mVersionCode = value;
        }
    }

    public string GetResPath()
    {
        // Gives the persistent data path with a trailing slash, so callers can append file names
        // directly.
        return string.Format("{0}/", Application.persistentDataPath);
    }

    //初始化
    public static PluginTool instance
    {
        get
        {
            if (null == mInst)
            {
                mInst = new PluginTool();
                // The Java object is created here and Init is called on it once, when the
                // singleton is first built; the result of Init is not kept.
                mInst.m_Obj_Activity = new AndroidJavaObject(PluginName);
                mInst.Init();
            }

            return mInst;
        }
    }

    public bool Init()
    {
        return InitPlugin();
    }

    #region Plugin
    private bool InitPlugin()
    {
        return obj_Activity.Call<bool>("Init");
    }

    public bool HasViberator()
    {
        return obj_Activity.Call<bool>("HasViberator");
    }

    public void HitHard()
    {
        obj_Activity.Call("HitHard");
    }

    public bool HasDataFile(string FolderNamer)
    {
        return obj_Activity.Call<bool>("DataExist", FolderNamer);
    }


    public bool AssetFileExist(string srcPath)
    {
        return obj_Activity.Call<bool>("FileExist", srcPath);
    }

    public void Install(string file)
    {
        obj_Activity.Call("InstallApk", file);
    }

    public void OpenUrl(string url)
    {
        obj_Activity.Call("OpenUrl", url);
    }
    #endregion

    #region Copy Assets Resource
    /// <summary>
    /// Gets the asset file number.
    /// </summary>
    /// <returns>The asset file number.</returns>
    /// <param name="assetDir">Asset dir.</param>
    public int GetAssetFilesNumber(string assetDir)
    {
        // Passes the directory to Java "BeginCopyDataFiles" and returns its int result as the file
        // count.
        return obj_Activity.Call<int>("BeginCopyDataFiles", assetDir);
    }

    public string GetAssetFileName(int index)
    {
        return obj_Activity.Call<string>("GetNeedCopyFileName", index);
    }


    /// <summary>
    /// Creates the destination folder first, then copies with overwrite on; a failed copy is logged
    /// as a warning and reported as false, while errors from building the paths or creating the
    /// folder are not caught.
    /// </summary>
    private bool CopyFile(string srcPath, string destFile)
    {
        FileInfo file = new FileInfo(srcPath);
        FileInfo destFullFile = new FileInfo(destFile);

        if (!Directory.Exists(destFullFile.DirectoryName))
        {
            Directory.CreateDirectory(destFullFile.DirectoryName);
        }

        try
        {
            file.CopyTo(destFile, true);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets all files by recursion.
    /// </summary>
    /// <param name="filesList">Files list.</param>
    /// <param name="dirPath">Dir path.</param>
    public static void GetAllFilesByRecursion(ref List<String> filesList, String dirPath)
    {
        // An empty path returns without touching the list, so a null list stays null; otherwise a
        // null list is created here and passed by ref so the caller sees it.
        if (string.IsNullOrEmpty(dirPath))
        {
            return;
        }
        if (null == filesList)
        {
            filesList = new List<string>();
        }
        // Files of a folder are added before its subfolders are walked, so for a/x.txt and
        // a/b/y.txt the list reads x.txt then y.txt.
        string[] filePath = Directory.GetFiles(dirPath);
        for (int i = 0; i < filePath.Length; i++)
        {
            filesList.Add(filePath[i]);
        }
        string[] directoryPath = Directory.GetDirectories(dirPath);
        for (int i = 0; i < directoryPath.Length; i++)
        {
            GetAllFilesByRecursion(ref filesList, directoryPath[i]);
        }
    }

    public void CopyAFile(string srcFile, string destFile)
    {
        Debug.LogFormat("...........................CopyAFile {0} to {1}", srcFile, destFile);

        // An empty source or destination skips the Java copy, though the log line above is still
        // written.
        if (string.IsNullOrEmpty(srcFile) || string.IsNullOrEmpty(destFile))
        {
            return;
        }

        obj_Activity.Call("CopyAFile", srcFile, destFile);
    }

    public void CopyAssets(string assetDir, string destDir)
    {
        obj_Activity.Call("CopyAssets", assetDir, destDir);
    }

    #endregion

    public string GetMobileCPUInfo()
    {
        // The Java call runs only while the cache is empty, so a failed or empty answer is retried
        // on the next call.
        if (string.IsNullOrEmpty(mCpuInfo))
        {
            mCpuInfo = obj_Activity.Call<string>("GetCpuInfo");
            if (!string.IsNullOrEmpty(mCpuInfo))
            {
                // Only a single leading space is stripped: " ARMv7" becomes "ARMv7", and other
                // whitespace is kept.
                int index = mCpuInfo.IndexOf(' ');
                if (index == 0)
                {
                    mCpuInfo = mCpuInfo.Substring(1, mCpuInfo.Length - 1);
                }
            }
        }

        return mCpuInfo;
    }

    public void AndroidMess(string titleInfo, string messageInfo, string positiveButton, string delFun)
    {
        obj_Activity.Call("Mess", titleInfo, messageInfo, positiveButton, delFun);
    }

    public void AndroidMessDoubleButton(string titleInfo, string messageInfo, string cancelButton, string otherButton, string cancelFun, string otherFun)
    {
        obj_Activity.Call("MessDoubleButton", titleInfo, messageInfo, cancelButton, otherButton, cancelFun, otherFun);
    }

    public void AndroidShowProgressDialog(string titleInfo, string messageInfo)
    {
        obj_Activity.Call("ShowProgressDialog", titleInfo, messageInfo);
    }

    public void AndroidCancleProgressDialog()
    {
        obj_Activity.Call("CancleProgressDialog");
    }

    public string GetBundleId()
    {
        return obj_Activity.Call<string>("GetBundleId");
    }

    public string GetBundleVersion()
    {
        return obj_Activity.Call<string>("GetBundleVersion");
    }

    public int GetBundleVersionToInt()
    {
        string version = GetBundleVersion();

        if (string.IsNullOrEmpty(version))
        {
            return -1;
        }

        // Needs at least three dot-separated numbers; parts beyond the third are ignored and any
        // non-number gives -1. "1.2.3" becomes 1*10000 + 2*100 + 3 = 10203; the second and third
        // parts must stay below 100 for results to stay distinct.
        string[] sArray = version.Split('.');
        if (null == sArray || sArray.Length < 3)
        {
            return -1;
        }

        int versionInt = -1;

        try
        {
            int firstVersion = System.Convert.ToInt32(sArray[0]);
            int secondVersion = System.Convert.ToInt32(sArray[1]);
            int thirdVersion = System.Convert.ToInt32(sArray[2]);

            versionInt = firstVersion * 10000 + secondVersion * 100 + thirdVersion;
        }
        catch
        {
            return -1;
        }

        return versionInt;
    }

    public string GetSDCardPath()
    {
        return obj_Activity.Call<string>("GetSDCardPath");
    }

    public string GetSysPath()
    {
        return obj_Activity.Call<string>("GetSysPath");
    }

    public long GetSDFreeSize()
    {
        // With no SD card path, or if Java throws, the size reported is 0.
        string path = GetSDCardPath();
        if (string.IsNullOrEmpty(path))
        {
            return 0;
        }

        long size = 0;
        try
        {
            size = obj_Activity.Call<long>("GetSDFreeSize", path);
        }
        catch (Exception e)
        {
            Debug.LogError("exception===" + e.Message);
        }

        return size;
    }

    public long GetFreeSize()
    {
        // Stays 0 when the Java call throws, so 0 also stands for an unknown size.
        long size = 0;

        try
        {
            size = obj_Activity.Call<long>("GetFreeSize");
        }
        catch (Exception e)
        {
            Debug.LogError("exception===" + e.Message);
        }

        return size;
    }

    public int GetNetState()
    {
        // -1 is returned when the Java call throws; other values come from Java unchanged.
        int state = -1;

        try
        {
            state = obj_Activity.Call<int>("GetNetState");
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return -1;
        }

        return state;
    }

    public void CopyToClipboard(string strInput)
    {
        // Empty text is ignored, and Java errors are logged rather than thrown.
        if (string.IsNullOrEmpty(strInput))
        {
            return;
        }
        else
        {
            try
            {
                obj_Activity.Call("CopyTextToClipboard", strInput);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return;
            }
        }
    }

    public string GetFromClipboard()
    {
        // An empty string is returned when the Java call throws.
        string resullt = string.Empty;

        try
        {
            resullt = obj_Activity.Call<string>("GetTextFromClipboard");
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return resullt;
    }

    public void EnableLockScreen()
    {
        obj_Activity.Call("EnableLockScreen");
    }

    public long GetInstallAssetsSDCardSize()
    {
        return obj_Activity.Call<long>("GetInstallAssetsSDCardSize");
    }


    /// <summary>
    /// 获取android当前可用内存大小
    /// </summary>
    /// <returns></returns>
    public string GetAvailMemory()
    {
        return obj_Activity.Call<string>("GetAvailMemory");
    }


    /// <summary>
    /// 获取android总运行内存大小
    /// </summary>
    /// <returns></returns>
    public string GetTotalMemory()
    {
        return obj_Activity.Call<string>("GetTotalMemory");

    }

    public string GetAllMemoryInfo()
    {
        return obj_Activity.Call<string>("GetMemInfo");
    }

    public void SetBrightness(int brightness)
    {
        obj_Activity.Call("setBrightness", brightness);
    }

    public int GetBrightness()
    {
        return obj_Activity.Call<int>("getScreenBrightness");
    }

    public float GetBatLevel()
    {
        try
        {
            // Empty text and any exception, including a parse failure, both report 100; "85%"
            // loses its last character and parses to 85.
            string bat_level = obj_Activity.Call<string>("GetBatLevel");
            if (string.IsNullOrEmpty(bat_level))
            {
                return 100;
            }
            return float.Parse(bat_level.Remove(bat_level.Length - 1));//数值+%
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("GetBatLevel-Exception is " + ex.ToString());
            return 100;
        }
    }


    /// <summary>
    /// 判断指定应用是否存在
    /// </summary>
    /// <param name="packageName"></param>
    /// <returns></returns>
    public bool AppIsExist(string packageName)
    {
        try
        {
            // Java errors are logged and reported as not installed.
            return obj_Activity.Call<bool>("AppIsInstall", packageName);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("AppIsExist-Exception is " + ex.ToString());
            return false;
        }
    }
}
