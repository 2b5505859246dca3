/*
 * Copies every file named in the packaged file list from the bundle folder to the local bundle
 * path. It then stores the packaged app and resource versions in PlayerPrefs and fires
 * OnInstallComplete once. The copy coroutine first waits on UpdateController.LoadAppFileList,
 * which fills the controller's LocalDataListInfo. It then copies the files entry by entry and
 * copies the list itself last. Progress goes out as "done:total" strings through
 * SendMessage("ShowDownloadProgress"), which UpdateController handles because it adds this
 * component to its own GameObject.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class InstallData : MonoBehaviour
{

    /// <summary>
    /// Called once from FullClientCopyEnd and then cleared, so a later install needs it set again.
    /// </summary>
    public VOIDDeglate OnInstallComplete;

    public delegate void VOIDDeglate();

    //下载块大小
    public const int mBlockSize = 1024;

    private const int minWriteSize = 100; //以M为单位  SD卡剩余空间小于100M时，将提示将无法拷贝到手机

    void OnDestroy()
    {
        OnInstallComplete = null;
    }

    public void BeginInstall(bool isCopyFile = true)
    {
        StartCoroutine(Install(isCopyFile));
    }
    /// <summary>
    /// Starts CopyAllFile as a separate coroutine and ends at once, so this coroutine does not wait
    /// for the copy.
    /// </summary>
    protected IEnumerator Install(bool isCopyFile)
    {
        // 把数据拷贝到指定位置
        StartCoroutine(CopyAllFile(isCopyFile));
        yield break;
    }

    void FullClientCopyEnd()
    {
        Debug.Log("FullClientCopyEnd");
        // With these stored, CheckInstall skips reinstalling while the local file list exists and
        // the stored app version is not below the packaged one.
        PlayerPrefs.SetInt(ServiceManager.ClientVersionKey, ServiceManager.PackResVersion.AppVersionInt);
        PlayerPrefs.SetInt(ServiceManager.ResVersionKey, ServiceManager.PackResVersion.ResVersionInt);
        PlayerPrefs.Save();


        if (null != OnInstallComplete)
        {
            OnInstallComplete();
            OnInstallComplete = null;
        }
    }

    IEnumerator CopyAllFile(bool copyFile)
    {
        Debug.Log("Copy all file start");
        // With a step of 1, i % copyFileNum is always 0, so progress is sent after every file.
        int copyFileNum = 1;
        string fileListPath = string.Empty;

        fileListPath = string.Format("{0}/filelist.txt", ResourcesSetting.BundleFolder);
        string sdFilePath = string.Empty;
        UpdateController.LoadAppFileListAsync @async = UpdateController.instance.LoadAppFileList(fileListPath);
        yield return @async;

        if (@async.Succeed)
        {
            DataListInfo t_local_file = UpdateController.instance.LocalDataListInfo;
            int fileCount = t_local_file.FileList.Count;
            SendMessage("ShowDownloadProgress", string.Format("{0}:{1}", 0, fileCount));
            yield return 0;
            for (int i = 0; i < fileCount; i++)
            {
                string filePath = t_local_file.FileList[i].DataPath;
                string localFileListPath = string.Empty;
                localFileListPath = string.Format("{0}/{1}", ResourcesSetting.BundleFolder, filePath);
                // The bundle-folder prefix is stripped and the rest is appended to
                // localBundlePath. With BundleFolder "Root" and DataPath "ui/a", the source is
                // "Root/ui/a" and the target is localBundlePath + "/ui/a".
                sdFilePath = string.Format("{0}{1}", ResourcesPath.localBundlePath, localFileListPath.Replace(ResourcesSetting.BundleFolder, string.Empty));
                if (!File.Exists(sdFilePath))
                {
                    yield return FileHelper.CopyFile(localFileListPath, sdFilePath);
                }
                else
                {

                    File.Delete(sdFilePath);
                    yield return FileHelper.CopyFile(localFileListPath, sdFilePath);
                }
                if (i % copyFileNum == 0)
                {
                    string msgValue = string.Format(" {0}:{1}", i, fileCount);
                    SendMessage("ShowDownloadProgress", msgValue);
                    yield return 0;
                }
            }
            // Copying the list last means this filelist.txt is written only after all listed
            // files.
            sdFilePath = string.Format("{0}{1}", ResourcesPath.localBundlePath, fileListPath.Replace(ResourcesSetting.BundleFolder, string.Empty));
            yield return FileHelper.CopyFile(fileListPath, sdFilePath);
            SendMessage("ShowDownloadProgress", string.Format("{0}:{1}", fileCount, fileCount));
            yield return 0;
        }

        // Also reached when the list failed to load, so the versions are still saved and the
        // callback still fires.
        FullClientCopyEnd();
    }
    bool SDCardNotEnoughSpace()
    {
        long size = PluginTool.instance.GetSDFreeSize();
        if (0 >= size)
        {
            return true;
        }
        // Converts bytes to whole megabytes. 150,000,000 bytes gives 143, which is not below 100,
        // so the result is false; a zero or negative free size counts as too little.
        long m = (size / (1024 * 1024));
        if (m < minWriteSize)
        { //提示太小无法拷贝
            return true;
        }
        else
        {
            return false;
        }
    }
}
