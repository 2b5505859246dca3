/*
 * Runs the startup update sequence. It loads the service configuration, optionally installs
 * packaged files through InstallData, and checks the app version. It then compares the stored
 * resource version with the server's and either verifies local files or downloads the server file
 * list for UpdateRes. Each step reports through three multicast delegates that UI panels subscribe
 * to. ShowOnMsg and the progress methods are reached by SendMessage from this class and from the
 * InstallData and UpdateRes components it adds to its own GameObject. Dialog answers return
 * through MsgBoxResponse, which resumes or retries a step. Versions saved in PlayerPrefs decide
 * whether the install and download steps run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using LitJson;
using System.Collections;

public class UpdateController : MonoBehaviour
{
    /// <summary>
    /// The instance returned by the instance property; it is created on first access.
    /// </summary>
    private static UpdateController mInst = null;
    public delegate void UpdateCtrlDelegate(UpdateControlState stateCode, int errCode, string otherInfo);

    /// <summary>
    /// Receives each state change with a numeric code and optional extra text, for example a
    /// CC_ResSizeMore prompt.
    /// </summary>
    public UpdateCtrlDelegate m_OnUpdateCtrl;

    public delegate void DownLoadProcess(string param);

    public DownLoadProcess m_OnDownLoadProcess;

    public delegate void ShowMsgProcess(string param);

    public ShowMsgProcess m_OnMsg;

    public delegate void UpdateReponseAction();

    /// <summary>
    /// Filled from the packaged list by WaitLoadAppFileList or from the local filelist.txt by
    /// LoadLocalFileList, and passed by ref to UpdateRes.
    /// </summary>
    private DataListInfo m_LocalDataListInfo; //本地文件列表
    private DataListInfo m_ServerDataListInfo;//服务器文件列表
    private UpdateRes mUpdateRes;
    private InstallData mInstallDataControl;

    public static UpdateController instance
    {
        get
        {
            // A destroyed instance compares equal to null under Unity's object equality, so after
            // Free the next access builds a fresh "UpdateCon" object.
            if (mInst == null)
            {
                GameObject obj = new GameObject("UpdateCon");

                mInst = obj.AddComponent<UpdateController>();
            }
            return mInst;
        }
    }



    /// <summary>
    /// Sent to subscribers through UpdateCtrlState; CC_None is the panel's value when no box has
    /// opened.
    /// </summary>
    public enum UpdateControlState
    {
        CC_LoadConf = 1,
        CC_LoadSrvList = 2,
        CC_Install = 3,
        CC_CheckRes = 4,
        CC_UpdateRes = 5,
        CC_ForceUpgrade = 6,
        CC_CanUpgrade = 7,
        CC_BackupRes = 8,
        CC_UpdateEnd = 9,
        CC_ResSizeMore = 10,
        CC_None = 11,
    }

    public DataListInfo LocalDataListInfo
    {
        get
        {
            // Never returns null: an empty list is created on demand.
            if (m_LocalDataListInfo == null)
            {
                m_LocalDataListInfo = new DataListInfo();
            }
            return m_LocalDataListInfo;
        }
        set
        {
            m_LocalDataListInfo = value;
        }
    }

    void Awake()
    {
    }

    void OnDestroy()
    {
        m_ServerDataListInfo = null;

        mUpdateRes = null;
        mInstallDataControl = null;

        m_OnUpdateCtrl = null;

        m_OnDownLoadProcess = null;
        m_OnMsg = null;
    }

    void Update()
    {
      
    }

    public void Free()
    {
        GameObject.Destroy(gameObject);
    }
    public void AddCtrlDelegate(UpdateCtrlDelegate delgt)
    {
        // Delegates combine, so adding the same handler twice makes it run twice per event.
        m_OnUpdateCtrl += delgt;
    }
    public void RemoveCtrlDelegate(UpdateCtrlDelegate delgt)
    {
        m_OnUpdateCtrl -= delgt;
    }

    public void AddDownLoadProcessDelegate(DownLoadProcess delgt)
    {
        m_OnDownLoadProcess += delgt;
    }

    public void RemoveDownLoadProcessDelegate(DownLoadProcess delgt)
    {
        m_OnDownLoadProcess -= delgt;
    }

    public void AddMsgDelegate(ShowMsgProcess delgt)
    {
        m_OnMsg += delgt;
    }

    public void RemoveMsgDelegate(ShowMsgProcess delgt)
    {
        m_OnMsg -= delgt;
    }

    private void UpdateCtrlState(UpdateControlState ctrState, int errCode, string otherInfo = "")
    {
        // Does nothing when no handler is subscribed.
        if (m_OnUpdateCtrl != null)
        {
            m_OnUpdateCtrl(ctrState, errCode, otherInfo);
        }
    }

    
  


    public void BeginUpdate()
    {
        try
        {
             // A failure to create the directory is only logged, and the update still goes on.
             string bundlePath = ResourcesPath.localBundlePath;
            if (!Directory.Exists(bundlePath))
            {
                Directory.CreateDirectory(bundlePath);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.ToString());
        }
        // SendMessage also reaches private methods, so this lands in ShowOnMsg on this object.
        SendMessage("ShowOnMsg", "加载配置...");
        UpdateCtrlState(UpdateControlState.CC_LoadSrvList, -22521, string.Empty);
        // The outcome arrives in LoadUpdateConfEnd, which is also the retry target of
        // RetryLoadConfig.
        ServiceManager.GetInstance().StartLoadServiceConf(LoadUpdateConfEnd);
    }




    private void LoadUpdateConfEnd(int errCode)
    {
        // A non-zero code opens the CC_LoadConf dialog, whose OK loads the config again and comes
        // back here.
        if (errCode != 0)
        {
            UpdateCtrlState(UpdateControlState.CC_LoadConf, errCode, string.Empty);
            return;
        }
        SendMessage("ShowOnMsg", "加载完毕，检查资源...");
        if (ServiceManager.StartUpdate)
        {
            CheckInstall();
        }
        else
        {
            // With updating turned off, the sequence ends at once with CC_UpdateEnd.
            UpdateCtrlState(UpdateControlState.CC_UpdateEnd, -22528, string.Empty);
        }
    }

    private void CheckInstall()
    {
        if (ServiceManager.HasInstallState)
        {
            int version = PlayerPrefs.GetInt(ServiceManager.ClientVersionKey);
            string filelistPath = string.Format("{0}filelist.txt", ResourcesPath.localBundlePath);
            bool existFileList = File.Exists(filelistPath);
            // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run with a packaged
            // app version of 3, the 3 > 0 comparison forces the install.
            if (!existFileList || ServiceManager.PackResVersion.AppVersionInt > version)
            {
                SendMessage("ShowOnMsg", "配置资源，不会使用网络...");
                
                UpdateCtrlState(UpdateControlState.CC_Install, -22522, string.Empty);
                if (mInstallDataControl == null)
                {
                    mInstallDataControl = gameObject.AddComponent<InstallData>();
                }

                // After the copy, FullClientCopyEnd calls CheckAppVersion, so the sequence
                // continues where the skip path below would also go.
                mInstallDataControl.OnInstallComplete = CheckAppVersion;
                mInstallDataControl.BeginInstall(true);
                return;
            }
        }

        CheckAppVersion();
    }

    public void MsgBoxResponse(UpdateControlState state, bool ok)
    {
        // Cancel on CC_LoadConf does nothing. Cancel on an upgrade prompt skips the upgrade and
        // checks resources. Cancel on the download-size prompt quits the application.
        switch (state)
        {
            case UpdateControlState.CC_LoadConf:
                if (ok)
                {
                    RetryLoadConfig();
                }
                break;
            case UpdateControlState.CC_ForceUpgrade:
            case UpdateControlState.CC_CanUpgrade:
                if (ok)
                {
                    UpdateApp();
                }
                else
                {
                    CheckResVersion();
                }
                break;
            case UpdateControlState.CC_ResSizeMore:
                if (ok)
                {
                    if (mUpdateRes != null)
                    {
                        mUpdateRes.ContinueDownLoad(string.Empty);
                    }
                }
                else
                {

                    Application.Quit();
                }
                break;
            default:
                break;
        }
    }

    private void RetryLoadConfig()
    {
        ServiceManager.GetInstance().StartLoadServiceConf(LoadUpdateConfEnd);
    }

    //更新
    private void UpdateApp()
    {
        // Opens the upgrade address and does not continue the update sequence.
        Application.OpenURL(ServiceManager.GetInstance().AppUpgradeAddr);        
    }

    private void CheckAppVersion()
    {
        if (ServiceManager.HasUpdateAppState)
        {
            SendMessage("ShowOnMsg", "检查软件版本...");
            IxneLix.Common.UpdateControl.EControlCode accc = ServiceManager.GetInstance().AppForceUpgrade;
            // Only CC_AppCanUpgrade pauses the sequence for a dialog; every other code continues
            // to the resource check.
            switch (accc)
            {
                case IxneLix.Common.UpdateControl.EControlCode.CC_AppCanUpgrade:
                    //提示升级
                    Debug.Log(" 提示版本号过低，请更新应用程序, 推荐更新; ");
                    UpdateCtrlState(UpdateControlState.CC_CanUpgrade, -22526, string.Empty);
                    return;
                default:
                    break;
            }
        }
        CheckResVersion();

    }

    private void CheckResVersion()
    {
        SendMessage("ShowOnMsg", "检查资源版本...");
        Debug.Log("Start CheckResVersion");
        int resVersion = PlayerPrefs.GetInt(ServiceManager.ResVersionKey);
        // A resource version that was never saved reads as 0, so the first check downloads
        // whenever the server version is positive.
        if (resVersion < ServiceManager.GetInstance().ResVersionInt32)
        {
            SendMessage("ShowOnMsg", "更新资源...");
            StartUpdateRes();
        }
        else
        {
            CheckResComplete();
        }
    }

    //检测资源所有文件
    private void CheckResComplete()
    {
        UpdateCtrlState(UpdateControlState.CC_CheckRes, -22523, string.Empty);
        // CheckAllRes gets whatever m_LocalDataListInfo holds after this load attempt.
        LoadLocalFileList();

        bool status = DataListInfo.CheckAllRes(m_LocalDataListInfo);
        if (!status)
        {
            SendMessage("ShowOnMsg", "更新资源...");
            StartUpdateRes();
        }
        else
        {
            UpdateCtrlState(UpdateControlState.CC_UpdateEnd, -22528, string.Empty);
        }
    }

    public class LoadAppFileListAsync : CustomYieldInstruction
    {
        public bool Succeed;

        public bool _keepWaiting = true;

        public override bool keepWaiting
        {
            get
            {
                // A coroutine yielding this object resumes once _keepWaiting is false; Succeed is
                // true only when the JSON parsed.
                return _keepWaiting;
            }
        }
    }

    /// <summary>
    /// android安装包中文件自动拷贝完毕后，加载到内存中
    /// 
    /// </summary>
    public LoadAppFileListAsync LoadAppFileList(string fileListPath)
    {
        LoadAppFileListAsync result = new LoadAppFileListAsync();
        // Runs on this controller, so the caller's coroutine just waits on the returned object.
        StartCoroutine(WaitLoadAppFileList(fileListPath, result));
        return result;
    }

    private IEnumerator WaitLoadAppFileList(string fileListPath, LoadAppFileListAsync async)
    {
        string sdFilePath = string.Empty;
        // The packaged list is copied under localBundlePath with BundleFolder replaced by "temp/",
        // and it is read from that copy.
        sdFilePath = string.Format("{0}{1}", ResourcesPath.localBundlePath, fileListPath.Replace(ResourcesSetting.BundleFolder, "temp/"));
        Debug.Log(string.Format("sdFilePath {0}", sdFilePath));
        yield return FileHelper.CopyFile(fileListPath, sdFilePath);

        FileStream fs = null;

        StreamReader reader = null;
        try
        {
            fs = File.OpenRead(sdFilePath);
            reader = new StreamReader(fs);
        }
        catch
        {
            // If the copy cannot be opened, waiting ends with Succeed still false.
            async._keepWaiting = false;
            yield break;
        }

        try
        {
            // On success the parsed list replaces m_LocalDataListInfo, which InstallData then
            // reads through LocalDataListInfo.
            m_LocalDataListInfo = JsonMapper.ToObject<DataListInfo>(reader.ReadToEnd());
            reader.Close();
            fs.Close();
            reader = null;
            fs = null;
        }
        catch (Exception ex)
        {
            // After a parse failure, the remaining text length and the exception are logged, the
            // streams are closed, and waiting ends without success.
            string tCountItem = reader.ReadToEnd();
            if (tCountItem == null)
            {
                Debug.Log("reader.ReadToEnd() = null");
            }
            else
            {
                Debug.Log("reader.ReadToEnd().Len = " + tCountItem.Length);
            }
            Debug.Log(reader.ReadToEnd());
            Debug.Log(ex.ToString());
            reader.Close();
            fs.Close();
            reader = null;
            fs = null;
            async._keepWaiting = false;
            yield break;
        }
        async.Succeed = true;
        async._keepWaiting = false;
    }

    /// <summary>
    /// 加载本地文件列表
    /// </summary>
    /// <returns></returns>
    private bool LoadLocalFileList()
    {

        string fileListPath = string.Format("{0}filelist.txt", ResourcesPath.localBundlePath);

        // A missing file returns false and leaves the previous m_LocalDataListInfo in place.
        if (!File.Exists(fileListPath))
        {
            Debug.Log(string.Format("not find {0}", fileListPath));
            return false;
        }

        FileStream fs = null;
        StreamReader reader = null;
        try
        {
            fs = new FileStream(fileListPath, FileMode.Open);
            reader = new StreamReader(fs);
        }
        catch
        {
            return false;
        }

        try
        {
            m_LocalDataListInfo = JsonMapper.ToObject<DataListInfo>(reader.ReadToEnd());
            reader.Close();
            fs.Close();
            reader = null;
            fs = null;
        }
        catch (Exception ex)
        {
            string tCountItem = reader.ReadToEnd();
            if (tCountItem == null)
            {
                Debug.Log("reader.ReadToEnd() = null");
            }
            else
            {
                Debug.Log("reader.ReadToEnd().Len = " + tCountItem.Length);
            }
            Debug.Log(reader.ReadToEnd());
            Debug.Log(ex.ToString());
            reader.Close();
            fs.Close();
            reader = null;
            fs = null;
            return false;
        }

        return true;
    }

    private IEnumerator LoadFileListFromServer()
    {

        string fileListPath = string.Empty;

        // The list is fetched as filelist.bundle from the server DataPath, and its asset
        // "FileList" is parsed as JSON text.
        fileListPath = string.Format("{0}filelist.bundle", ServiceManager.GetInstance().DataPath);

        
        WWW fileListWWW = new WWW(fileListPath);
        yield return fileListWWW;

        if (!string.IsNullOrEmpty(fileListWWW.error) || fileListWWW.assetBundle == null)
        {
            Debug.Log(fileListWWW.url.ToString() + " has error " + fileListWWW.error);
            fileListWWW.Dispose();
            // A download error or missing bundle reports -22509; a missing asset or unparseable
            // JSON reports -22508. Both go through UpdateResEnd to the retry dialog.
            UpdateResEnd(false, -22509);
            yield break;
        }

        UnityEngine.Object obj = fileListWWW.assetBundle.LoadAsset("FileList");

        if (obj == null)
        {
            fileListWWW.assetBundle.Unload(true);
            fileListWWW.Dispose();
            Debug.Log("LoadFileListFromServer config == null UpdateFailed");
            UpdateResEnd(false, -22508);
            yield break;
        }

        m_ServerDataListInfo = null;
        try
        {
            m_ServerDataListInfo = JsonMapper.ToObject<DataListInfo>(obj.ToString());
        }
        catch (Exception ex)
        {
            fileListWWW.assetBundle.Unload(true);
            fileListWWW.Dispose();
            Debug.LogWarning("mServerDataListInfo ===== null" + ex.ToString());
            UpdateResEnd(false, -22508);
            yield break;
        }

        // The bundle is unloaded with its loaded assets before the parsed list is handed on.
        fileListWWW.assetBundle.Unload(true);
        fileListWWW.Dispose();
        if (mUpdateRes == null)
        {
            mUpdateRes = gameObject.AddComponent<UpdateRes>();
        }
        // The local list goes by ref so UpdateRes can change it, and UpdateResEnd is called when
        // the download finishes or fails.
        mUpdateRes.BeginUpdateRes(ref m_LocalDataListInfo, m_ServerDataListInfo, UpdateResEnd);
    }


    private void StartUpdateRes()
    {
        // The local list is reloaded first, so the download is compared against what is currently
        // on disk.
        UpdateCtrlState(UpdateControlState.CC_UpdateRes, -22524, string.Empty);
        LoadLocalFileList();

        StartCoroutine(LoadFileListFromServer());
    }
   
    private void UpdateResEnd(bool complete, int errorCode)
    {
        if (!complete)
        {
            // Failure opens the CC_LoadConf dialog, whose OK restarts from the config load.
            UpdateCtrlState(UpdateControlState.CC_LoadConf, errorCode, string.Empty);
            return;
        }
        SendMessage("ShowOnMsg", "资源更新完成...");
       
        Debug.Log(string.Format("UpdateResEnd {0} {1}", complete, errorCode));

        if (complete)
        {
            // Saving the server resource version makes the next CheckResVersion skip the download
            // and go to CheckResComplete.
            PlayerPrefs.SetInt(ServiceManager.ResVersionKey, ServiceManager.GetInstance().ResVersionInt32);
            PlayerPrefs.Save();
        }
        UpdateCtrlState(UpdateControlState.CC_UpdateEnd, -22528, string.Empty);
    }

    //显示下载流量
    private void ShowNetworkTraffic(string param)
    {
        // Reached by SendMessage; param becomes otherInfo for the CC_ResSizeMore prompt, whose OK
        // calls ContinueDownLoad.
        UpdateCtrlState(UpdateControlState.CC_ResSizeMore, -22529, param);
    }

    //显示下载进度
    private void ShowDownloadProgress(string param)
    {
        // Target of InstallData's "ShowDownloadProgress" messages; the "done:total" string is
        // passed unchanged to the panel.
        if (m_OnDownLoadProcess != null)
        {
            m_OnDownLoadProcess(param);
        }
    }

    //显示拷贝进度
    private void ShowCopyProgress(string param)
    {
        if (m_OnDownLoadProcess != null)
        {
            m_OnDownLoadProcess(param);
        }
    }

    private void ShowOnMsg(string param)
    {
        // Forwards status text to subscribers, which the panel appends or shows depending on its
        // isshowall field.
        if (null != m_OnMsg)
        {
            m_OnMsg(param);
        }
    }
}
