/*
 * Drives the level editor's side panel: creating, saving, copying, loading, stepping through,
 * downloading, uploading and test-running levels, plus redrawing a board that the server has
 * loaded. Saving first passes PassCheckForSaveLevel, then PrepareToSave rebuilds cell order and
 * captures a cropped JPG thumbnail before the data manager writes or syncs the level. Loading
 * builds a PBLevelListDetail tree from the Levels folder under AppContentPath and hands it to
 * DataManager.rootList for the load or save UI. A server board load starts one DrawLayer coroutine
 * per cell, and Update finishes belt and gnome data once every coroutine has counted itself done.
 * Running saves the level, hands it and any replay to GlobalProfileData, and loads the game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IxneLix.Common;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Match3;
using IxneLix.Common.Config;
using LitJson;
using static NetManagertoLua;
using ProtoBuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DisplayResolution;
using Type = System.Type;
using System.Text;
using System.Security.Cryptography;
using IxneLix.Match3;

namespace MatchGame.MatchEditor
{
    //左侧的功能面板
    public class EditorOpLeftPanel : UIBase
    {
        /// <summary>
        /// Screen-pixel rectangle cut from the full screenshot for the thumbnail; GetPixels
        /// measures it from the bottom-left corner of the screen.
        /// </summary>
        [SerializeField]
        Vector2Int m_CaptureOffset;
        [SerializeField]
        Vector2Int m_CaptureSize;

        /// <summary>
        /// JPG quality, from 0 to 100, that PrepareToSave uses when it encodes the thumbnail.
        /// </summary>
        [SerializeField]
        int m_JpgEncodeQuality = 50;

        [SerializeField]
        int m_QRCodeSize;

        bool m_NeedRunGame = false;

        [SerializeField]
        GameObject m_GridToDisable;
        /// <summary>
        /// Objects turned off for the one frame the screenshot is taken and turned back on right
        /// after it.
        /// </summary>
        [SerializeField]
        GameObject[] m_HideForCapture;

        /// <summary>
        /// Cropped capture from the last CaptureLevelScreenshot; PrepareToSave reads it only after
        /// that coroutine has finished.
        /// </summary>
        Texture2D m_LevelScreenShot;

        /// <summary>
        /// Number of DrawLayer coroutines that have reached their end since the last reset; Update
        /// compares it with m_totleCellCount.
        /// </summary>
        int m_drawlayerorder;
        /// <summary>
        /// Cell count of the last board passed to OnLoadEnd. It is never reset, so Update stays
        /// idle while it is 0.
        /// </summary>
        int m_totleCellCount;
        /// <summary>
        /// Set by SaveAndRun and OnRunLevel and cleared by RunLevel, so RunGame starts a level only
        /// while a save-and-run is pending.
        /// </summary>
        bool m_RunGame = false;

        byte[] m_LevelCapture;

        // Use this for initialization
        void Start()
        {
            // Each handler registered here is unregistered in OnDestroy with the same event and
            // delegate, so the pairs must change together.
            ClientEventManager ce = MonoBehaviourSingle<ClientEventManager>.instance;
            ce.RegisterEvent(EClientEvent.ECE_SeverConfigLoadEnd, OnLoadEnd);
            ce.RegisterEvent(EClientEvent.E_Editor_RunLevel, RunGame);
            ce.RegisterEvent(EClientEvent.E_Editor_ShowSaveUI, ShowSaveUI);
            ce.RegisterEvent(EClientEvent.ECE_RunEditorLevel, OnRunLevel);
        }
        //降层的动画已经播放完成 可以生成传送带和鼠头的数据
        //有的时候会漏掉单个的事件
        private void Update()
        {
            // Example: a board with 3 cells starts 3 DrawLayer coroutines; once the third raises
            // the counter to 3, the next frame rebuilds belt and gnome data one more time.
            if (m_totleCellCount > 0 && m_drawlayerorder >= m_totleCellCount)
            {
                EditorLevelDataMgr.GetInstance().ConveyorBeltData();
                EditorLevelDataMgr.GetInstance().GnomesData();
                // The reset stops this from running every frame; it runs again only after another
                // full batch of DrawLayer coroutines has finished.
                m_drawlayerorder = 0;
            }
        }

        void OnDestroy()
        {
            ClientEventManager ce = MonoBehaviourSingle<ClientEventManager>.instance;
            ce.UnRegisterEvent(EClientEvent.ECE_SeverConfigLoadEnd, OnLoadEnd, true);
            ce.UnRegisterEvent(EClientEvent.E_Editor_RunLevel, RunGame, true);
            ce.UnRegisterEvent(EClientEvent.E_Editor_ShowSaveUI, ShowSaveUI, true);
            ce.UnRegisterEvent(EClientEvent.ECE_RunEditorLevel, OnRunLevel, true);


            // Stops any DrawLayer, save or run coroutines still waiting, so none of them touch the
            // editor after the panel is gone.
            StopAllCoroutines();
        }

        #region View Event Listener

        public void OnCreateNewLevel()
        {
            Debug.Log("OnCreateNewLevel");
            // A board that already has cells gets a confirmation panel instead of being wiped at
            // once.
            if (EditorLevelDataMgr.GetInstance().CellsCount > 0)
            {
                EditorUIMgr.GetInstance().ShowUI("UINewLevelPanel");
            }
            else
            {
                EditorLevelDataMgr.GetInstance().CreatNewLevel();
                // 清除当前笔刷
                ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_ClearBrush, true, 0);
            }
        }

        public void OnSaveCurrentLevel()
        {
            Debug.Log("OnSaveCurrentLevel");
            // Stops here when the board has no background cell or fails the run check; a tip is
            // shown instead.
            if ( !PassCheckForSaveLevel( ESaveType.ESave_Save ) )
            {
                return;
            }
            var curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;
            // A level with no name or folder has never been saved, so the user picks a place
            // through the save UI; otherwise it overwrites its own file.
            if (string.IsNullOrEmpty(curLevel.level_name) || string.IsNullOrEmpty(curLevel.Folder))
            {
                StartCoroutine( SaveCurrentToNewLevel() );
            }
            else
            {
                StartCoroutine(SaveLevelLocal());
            }
        }

        IEnumerator SaveLevelLocal()
        {
            // The thumbnail and cell order must be current before the file is written, so the save
            // waits for the capture to finish.
            yield return PrepareToSave();
            EditorLevelDataMgr.GetInstance().SaveCurrentToLocal();
        }

        public void OnSaveCurrentLevelAsNewOne()
        {
            Debug.Log("OnSaveCurrentLevelAsNewOne");
            if ( !PassCheckForSaveLevel(ESaveType.ESave_OtherSave) )
            {
                return;
            }
            var curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;
            // Example: "Forest" becomes "Forest_Copy". Clearing LevelId afterwards makes an upload
            // through OnPushLevelFile create a new remote level instead of syncing the old one.
            if (!string.IsNullOrEmpty(curLevel.level_name))
            {
                curLevel.level_name += "_Copy";
            }
            // make it as a new copy
            curLevel.LevelId = string.Empty;
            StartCoroutine(SaveCurrentToNewLevel());
        }

        public void OnExitEditor()
        {
            Debug.Log("On Exit and Run!");
            if ( !PassCheckForSaveLevel(ESaveType.ESave_Run) )
            {
                return;
            }
            m_NeedRunGame = true;
            // Runs from here only when the checks passed; when only a warning was raised,
            // ShowSaveUI takes the same path through ESave_Run.
            SaveAndRun();
        }
        #endregion

        IEnumerator SyncLevel()
        {
            yield return PrepareToSave();
            EditorLevelDataMgr.GetInstance().SyncCurrenLevel();
        }

        /// <summary>
        /// Scans the local Levels tree into a fresh list and opens UISaveLevel, so the user chooses
        /// a folder and name for the level.
        /// </summary>
        IEnumerator SaveCurrentToNewLevel()
        {
            yield return PrepareToSave();
            PBLevelListDetail levelListDetail = new PBLevelListDetail();
            levelListDetail.sub_lists = new List<PBLevelListDetail>();
            levelListDetail.levels = new List<PBLevelSummary>();
            string levelFileFolder = ResourcesPath.AppContentPath + "Levels/";
            if (Directory.Exists(levelFileFolder))
            {
                // Only the first subfolder of Levels becomes the root list; any other top-level
                // folders are not shown.
                string[] dirs = Directory.GetDirectories(levelFileFolder);
                if (dirs.Length > 0)
                {
                    // Takes the text after the last '/', so "…/Levels/Main" gives "Main"; a path
                    // with no '/' gives LastIndexOf -1 and keeps the whole string.
                    int nTmp = dirs[0].LastIndexOf('/');
                    //从路径文件夹路径找到alias_name
                    string alias_name = dirs[0].Substring(nTmp + 1, dirs[0].Length - nTmp - 1);
                    levelListDetail.alias_name = alias_name;
                    string filePath = levelFileFolder + alias_name + "/";
                    LoadLevelFileList(levelListDetail, filePath);
                }
            }

            DataManager.rootList = levelListDetail;
            // The coroutine waits until the save UI coroutine ends, which RunLevelWithSave depends
            // on to see whether a name and folder were chosen.
            yield return EditorUIMgr.GetInstance().CoroutineShowUI("UISaveLevel");
        }

        public bool PassCheckForSaveLevel(ESaveType P_SaveType)
        {
            // A board with no background chip counted in EventCount has no cells, so nothing can
            // be saved or run.
            if (EventCount.GetInstance().GetCountByChipID(EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Background).chip_id) <= 0)
            {
                EditorUIMgr.GetInstance().ShowTip("Can't find Cell!!!", false);
                return false;
            }

            // FillData recalculates range, camera and cell order before the check, so
            // CheckLevelDataRunable sees current data.
            FillData();
            string reason;
            bool is_err;
            if (!CheckRunGame(out reason, out is_err))
            {
                // A hard error only shows a tip. A softer problem also passes E_Editor_ShowSaveUI
                // and the save type to the tip, and ShowSaveUI on this panel handles that event by
                // continuing the same save or run without checking again.
                if (is_err)
                {
                    EditorUIMgr.GetInstance().ShowTip(reason, false);
                }
                else
                {
                    EditorUIMgr.GetInstance().ShowTip(reason, EClientEvent.E_Editor_ShowSaveUI, P_SaveType, false);
                }
                return false;
            }
            return true;
        }

        #region 下载或者上传关卡
        public void OnPullLevelFiles()
        {
            PBM3LevelListRequest req = new PBM3LevelListRequest();
            req.isCompleted = true;
            HttpMessageClient httpMessageClient = MonoBehaviourSingleton<HttpMessageClient>.GetInstance();
            // isCompleted is sent as true; the callback then mirrors the returned list tree into
            // the local Levels folder.
            httpMessageClient.RequestForCalling<PBM3LevelListRequest, PBM3LevelListResponse>(EMessageId.MSG_M3LevelList_Request, req,
               (PBHttpMessage header, PBM3LevelListResponse response) =>
               {
                   string levelFiledir = ResourcesPath.AppContentPath + "Levels/";
                   PullLevelFiles(response.list_tree, levelFiledir);

               });
        }

        void PullLevelFiles(PBLevelListDetail levelList, string dirPath)
        {
            Debug.Log(Directory.GetCurrentDirectory());
            // Each recursion level adds one folder named after the list's alias, so the disk
            // layout matches the server's tree.
            dirPath = string.Format("{0}{1}/", dirPath, levelList.alias_name);
            // Stops if the alias would put the folder outside Levels, for example with "..", which
            // also skips every sub-list below it.
            if (!IsInsideLevelsFolder(dirPath))
            {
                return;
            }
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            // An empty "<list_id>.id" file marks which remote list the folder belongs to;
            // OnPushLevelFile reads it back when it uploads a new level.
            if (IsInsideLevelsFolder(dirPath + levelList.list_id + ".id") && !File.Exists(dirPath + levelList.list_id + ".id"))
            {
                using (File.Create(dirPath + levelList.list_id + ".id"))
                {

                }
            }

            for (int i = 0; i < levelList.levels.Count; i++)
            {
                try
                {
                    PBLevelSummary summary = levelList.levels[i];
                    string fileName = string.Format("{0}{1}_{2}", dirPath, summary.alias_name, summary.level_id);
                    // Files are named "<alias>_<level_id>.xml"; the summary is skipped if either
                    // that name or its "_" temporary twin would land outside Levels.
                    if (!IsInsideLevelsFolder(fileName + ".xml") || !IsInsideLevelsFolder(fileName + "_.xml"))
                    {
                        continue;
                    }
                    string newFileName = fileName;

                    byte[] xml_md5_cycle = null;
                    // When a local file already exists, its hash is taken first and the download
                    // is written to "<name>_.xml", so the two can be compared before anything is
                    // replaced.
                    if (File.Exists(fileName + ".xml"))
                    {
                        using (FileStream fileToCheck = new FileStream(fileName + ".xml", FileMode.Open, FileAccess.ReadWrite))
                        {
                            HashAlgorithm hash = HashAlgorithm.Create();
                            xml_md5_cycle = hash.ComputeHash(fileToCheck);
                        }
                        newFileName += "_";
                    }
                    if (summary.levelSetting != null)
                    {
                        // levelSetting holds protobuf bytes; they are turned back into a
                        // PBLevelSetting and written out as UTF-8 XML.
                        MemoryStream ms = new MemoryStream(summary.levelSetting);
                        PBLevelSetting levelSetting = Serializer.Deserialize<PBLevelSetting>(ms);
                        if (levelSetting != null)
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(levelSetting.GetType());
                            //写进
                            using (FileStream sw = new FileStream(newFileName + ".xml", FileMode.Create))
                            {
                                using (StreamWriter writer = new StreamWriter(sw, Encoding.UTF8))
                                {
                                    // Mapping the empty prefix to the empty namespace keeps
                                    // XmlSerializer from adding the xsi and xsd namespace
                                    // declarations to the root element.
                                    XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
                                    nameSpace.Add(string.Empty, string.Empty);    //添加一个空的命名空间
                                    xmlSerializer.Serialize(writer, levelSetting, nameSpace);
                                }
                            }
                        }
                    }
                    // Runs only when a local copy existed and the temporary file was written; for
                    // a new level the download already sits under its final name.
                    if (xml_md5_cycle != null && File.Exists(newFileName + ".xml"))
                    {
                        bool isNeedNew = true;
                        using (FileStream fs1 = new FileStream(newFileName + ".xml", FileMode.Open, FileAccess.ReadWrite))
                        {
                            HashAlgorithm hash = HashAlgorithm.Create();
                            byte[] fs_md5_cycle = hash.ComputeHash(fs1);
                            // isNeedNew ends up true when the two hashes match. The download then
                            // adds nothing and the temporary file is deleted; when they differ,
                            // the downloaded copy replaces the old file.
                            if (fs_md5_cycle != null && !xml_md5_cycle.SequenceEqual(fs_md5_cycle))
                            {
                                isNeedNew = false;
                            }
                        }
                        if (isNeedNew)
                        {
                            File.Delete(newFileName + ".xml");
                        }
                        else
                        {
                            // The old file is deleted first because File.Move fails when the
                            // target already exists.
                            File.Delete(fileName + ".xml");
                            File.Move(newFileName + ".xml", fileName + ".xml");
                        }
                    }
                }
                catch (Exception)
                {

                }


            }

            // Sub-lists recurse with this list's folder as their parent path, so nesting on disk
            // follows nesting on the server.
            for (int i = 0; i < levelList.sub_lists.Count; i++)
            {
                PBLevelListDetail sublist = levelList.sub_lists[i];
                PullLevelFiles(sublist, dirPath);
            }
        }

        private static bool IsInsideLevelsFolder(string path)
        {
            // GetFullPath resolves ".." and keeps the trailing separator, so a sibling such as
            // "LevelsOld" does not pass the prefix test.
            string root = Path.GetFullPath(ResourcesPath.AppContentPath + "Levels/");
            string full = Path.GetFullPath(path);
            // An ordinal comparison matches exact characters, so the test does not depend on
            // culture rules or ignore case.
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        public void OnPushLevelFile()
        {
            LevelData curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;
            if (string.IsNullOrEmpty(curLevel.level_name)
                || string.IsNullOrEmpty(curLevel.Folder))
            {
                return;
            }
            // A level with no LevelId has never been uploaded, so it is created remotely under the
            // list named by the folder's ".id" marker; otherwise its existing remote copy is
            // synced.
            if (string.IsNullOrEmpty(curLevel.LevelId))
            {
                string[] path = System.IO.Directory.GetFiles(curLevel.Folder);
                string list_id = string.Empty;
                // Takes the first ".id" file in GetFiles order; with none, list_id stays empty and
                // is still passed on.
                for (int i = 0; i < path.Length; i++)
                {
                    if (path[i].EndsWith(".id"))
                    {
                        list_id = System.IO.Path.GetFileNameWithoutExtension(path[i]);
                        break;
                    }
                }
                // A level that has no name or folder yet returns early above, so only levels saved
                // to disk are uploaded.
                EditorLevelDataMgr.GetInstance().CreateLevelRemote(list_id);
            }
            else
            {
                StartCoroutine(SyncLevel());
            }
        }

        #endregion 下载或者上传关卡

        #region 读取本地level
        public void OnOpenLevelFromList()
        {
            Debug.Log("OnOpenLevelFromList");
            PBLevelListDetail levelList = new PBLevelListDetail();
            levelList.sub_lists = new List<PBLevelListDetail>();
            levelList.levels = new List<PBLevelSummary>();
            string levelFileFolder = ResourcesPath.AppContentPath + "Levels/";
            if (Directory.Exists(levelFileFolder))
            {
                // Same single-root scan as SaveCurrentToNewLevel; only the first folder under
                // Levels is offered for loading.
                string[] dirs = Directory.GetDirectories(levelFileFolder);
                if (dirs.Length > 0)
                {
                    int nTmp = dirs[0].LastIndexOf('/');
                    //从路径文件夹路径找到alias_name
                    string alias_name = dirs[0].Substring(nTmp + 1, dirs[0].Length - nTmp - 1);
                    levelList.alias_name = alias_name;
                    string filePath = levelFileFolder + alias_name + "/";
                    LoadLevelFileList(levelList, filePath);
                }
            }

            DataManager.rootList = levelList;
            EditorUIMgr.GetInstance().ShowUI("UILoadLevel");
            //置空当前笔刷 
            ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_ClearBrush, true, 0);
        }//读取本地level

        void LoadLevelFileList(PBLevelListDetail levelListDetail, string path)
        {
            // Builds one level summary per XML file in this folder, then recurses into subfolders,
            // so the tree follows the folder layout.
            string[] fileArray = Directory.GetFiles(path);
            if (fileArray.Length > 0)
            {
                for (int i = 0; i < fileArray.Length; i++)
                {
                    if (!fileArray[i].EndsWith(".xml"))
                    {
                        continue;
                    }
                    string file = System.IO.Path.GetFileNameWithoutExtension(fileArray[i]);
                    // Splits at the first '_': "Forest_12" gives name "Forest" and id "12",
                    // "Forest_12_" gives id "12_", and "Forest" gives an empty id.
                    int nIdx = file.IndexOf('_');
                    string szName = string.Empty;
                    string szID = string.Empty;
                    if (nIdx > -1)
                    {
                        szName = file.Substring(0, nIdx);
                        szID = file.Substring(nIdx + 1, file.Length - nIdx - 1);
                    }
                    else
                    {
                        szName = file;
                    }
                    PBLevelSummary sumary = new PBLevelSummary();
                    sumary.level_id = szID;
                    sumary.alias_name = szName;
                    levelListDetail.levels.Add(sumary);
                }

                // Sorting uses string comparison, so id "10" comes before "9".
                levelListDetail.levels.Sort(delegate(PBLevelSummary x1, PBLevelSummary x2) { return x1.level_id.CompareTo(x2.level_id); });
            }



            // Each subfolder becomes a sub-list named after its last path segment and is filled by
            // the same method.
            string[] dirArray = Directory.GetDirectories(path);
            if (dirArray.Length > 0)
            {
                for (int i = 0; i < dirArray.Length; i++)
                {
                    int nTmp = dirArray[i].LastIndexOf('/');
                    //从路径文件夹路径找到alias_name
                    string alias_name = dirArray[i].Substring(nTmp + 1, dirArray[i].Length - nTmp - 1);
                    PBLevelListDetail subList = new PBLevelListDetail();
                    subList.sub_lists = new List<PBLevelListDetail>();
                    subList.levels = new List<PBLevelSummary>();
                    subList.alias_name = alias_name;
                    levelListDetail.sub_lists.Add(subList);
                    LoadLevelFileList(subList, path + alias_name + "/");
                }
            }
        }//读取本地level

        /// <summary>
        /// 上一关 供编辑用
        /// </summary>
        public void OnPreLevel()
        {
            LevelData curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;
            string folderPath = curLevel.Folder;
            // Sorting the file names gives the order used for stepping back and forward; the match
            // is an exact string comparison with CurrentLevel.FullPath.
            string[] fileList = Directory.GetFiles(folderPath, "*.xml");
            Array.Sort(fileList);
            // Starting at 1 means the first file has no previous level, and nothing loads when the
            // current file is first or is not found.
            for (int i = 1; i < fileList.Length; i++)
            {
                if (fileList[i].Equals(curLevel.FullPath))
                {
                    EditorLevelDataMgr.GetInstance().LoadFileFromLocal(fileList[i - 1]);
                }
            }
        }

        /// <summary>
        /// 下一关 供编辑用
        /// </summary>
        public void OnNextLevel()
        {
            LevelData curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;
            string folderPath = curLevel.Folder;
            string[] fileList = Directory.GetFiles(folderPath, "*.xml");
            Array.Sort(fileList);
            // Stopping one short of the end means the last file has no next level, and nothing
            // loads there.
            for (int i = 0; i < fileList.Length - 1; i++)
            {
                if (fileList[i].Equals(curLevel.FullPath))
                {
                    EditorLevelDataMgr.GetInstance().LoadFileFromLocal(fileList[i + 1]);
                }
            }
        }
        // 相关按钮调出保存UI, 做判断
        void ShowSaveUI(ClientEvent eve)
        {
            // The save type comes in as the event's first parameter and picks the same path that
            // the matching button handler would take after its checks.
            ESaveType P_SaveType = eve.GetParameter<ESaveType>(0);

            var curLevel = EditorLevelDataMgr.GetInstance().CurrentLevel;

            switch (P_SaveType)
            {
                case ESaveType.ESave_Run:
                    {
                        m_NeedRunGame = true;
                        SaveAndRun();
                        break;
                    }
                case ESaveType.ESave_Save:
                    {
                        // Same choice as OnSaveCurrentLevel: a level never saved goes through the
                        // save UI, a known one is written in place.
                        StartCoroutine(string.IsNullOrEmpty(curLevel.level_name) || string.IsNullOrEmpty(curLevel.Folder) ? SaveCurrentToNewLevel() : SaveLevelLocal());
                        break;
                    }
                case ESaveType.ESave_OtherSave:
                    {
                        // Same copy handling as OnSaveCurrentLevelAsNewOne: the name gets "_Copy"
                        // and the cleared LevelId makes the next upload a new remote level.
                        if (!string.IsNullOrEmpty(curLevel.level_name))
                        {
                            curLevel.level_name += "_Copy";
                        }
                        // make it as a new copy
                        curLevel.LevelId = string.Empty;
                        StartCoroutine(SaveCurrentToNewLevel());
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion 读取本地level

        #region Login
        public void OnLoginGoogle()
        {
            Debug.Log("OnLoginGoogle");
            MonoBehaviourSingle<IxneLix.Login.LoginManager>.GetInstance().StartLoginGoogle();
        }

        public void OnLogout()
        {
        }
        #endregion Login

        IEnumerator PrepareToSave()
        {
            //将关卡从第一格到最后一个传送带出发点之前 动态事件从生成点开始检测，地格从第一格开始检测
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(
                 EditorLevelDataMgr.GetInstance().ListCells, EditorLevelDataMgr.GetInstance().DefaultBirthPattern, false);
            // Cell order is set before the capture, and the thumbnail is encoded only after the
            // capture coroutine has filled m_LevelScreenShot.
            yield return CaptureLevelScreenshot();
            EditorLevelDataMgr.GetInstance().thumbnail = m_LevelScreenShot.EncodeToJPG(m_JpgEncodeQuality);
        }

        void SaveAndRun()
        {
            //将关卡从第一格到最后一个传送带出发点之前 动态事件从生成点开始检测，地格从第一格开始检测
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(
                 EditorLevelDataMgr.GetInstance().ListCells, EditorLevelDataMgr.GetInstance().DefaultBirthPattern,false);
            m_RunGame = true;
            // m_RunGame is set before the coroutine starts, so an E_Editor_RunLevel event that
            // arrives meanwhile can start the level through RunGame.
            StartCoroutine(RunLevelWithSave());
        }

        IEnumerator RunLevelWithSave(PBMatch3Replay replayData = null)
        {
            LevelData lvl = EditorLevelDataMgr.GetInstance().CurrentLevel;
            // A level with no folder or name has to go through the save UI before it can run.
            if (string.IsNullOrEmpty(lvl.Folder)
                || string.IsNullOrEmpty(lvl.level_name))
            {
                yield return SaveCurrentToNewLevel();
                // Checked again after the UI closes; if the user saved nothing, the run is
                // dropped.
                if (string.IsNullOrEmpty(lvl.Folder) || string.IsNullOrEmpty(lvl.level_name))
                {
                    yield break;
                }
            }
            else
            {
                // A known level is written straight to its file with no thumbnail capture, unlike
                // SaveLevelLocal.
                EditorLevelDataMgr.GetInstance().SaveFileToLocal(lvl.Folder, lvl.level_name);
            }
            // Both branches end here, so the game always runs the copy that was just saved.
            RunLevel(EditorLevelDataMgr.GetInstance().CurrentLevel.level_name, replayData);
        }

        void FillData()
        {
            // Range, then camera data, then cell order; the run check in PassCheckForSaveLevel
            // depends on all three being current.
            EditorLevelDataMgr.GetInstance().AutoCaculatRange();
            EditorLevelDataMgr.GetInstance().SetCameraData();
            ////将关卡从第一格到最后一个传送带出发点之前 动态事件从生成点开始检测，地格从第一格开始检测
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(
                    EditorLevelDataMgr.GetInstance().ListCells, EditorLevelDataMgr.GetInstance().DefaultBirthPattern,true);
        }

        #region 从服务器加载或者保存本地
        void OnLoadEnd(ClientEvent eve)
        {
            // Old board objects are cleared before the new cells are counted and drawn.
            EditorLevelDataMgr.GetInstance().ClearLoadedData();
            LevelChessBoard lvlData = eve.GetParameter<LevelChessBoard>(0);
            ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_RefushData, true);
            // Sets the target that Update waits for; m_drawlayerorder is not reset here, so it
            // relies on being 0 from the last completed batch.
            m_totleCellCount = lvlData.level_cells.Count;
            for (int i = 0; i < lvlData.level_cells.Count; i++)
            {
                // All cells are drawn at the same time, each in its own coroutine. Each runs up to
                // its first wait before StartCoroutine returns, so only the base chips are placed
                // when SetEdge and SetJellySet run below.
                StartCoroutine(DrawLayer(lvlData.level_cells[i]));
            }

            UtilLayer.SetEdge();
            UtilLayer.SetJellySet();
        }

        void OnRunLevel(ClientEvent p_event)
        {
            Debug.Log("On Exit and Run!");
            if ( !PassCheckForSaveLevel(ESaveType.ESave_Run) )
            {
                return;
            }
            m_NeedRunGame = true;
            //将关卡从第一格到最后一个传送带出发点之前 动态事件从生成点开始检测，地格从第一格开始检测
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(
                 EditorLevelDataMgr.GetInstance().ListCells, EditorLevelDataMgr.GetInstance().DefaultBirthPattern, false);
            m_RunGame = true;
            PBMatch3Replay replayData = p_event.GetParameter<PBMatch3Replay>(0);
            StartCoroutine(RunLevelWithSave(replayData));
        }

        void RunGame(ClientEvent p_event)
        {
            // Ignored unless a save-and-run is pending, so a stray E_Editor_RunLevel event does
            // not leave the editor.
            if (m_RunGame)
            {
                PBMatch3Replay replayData = p_event.GetParameter<PBMatch3Replay>(0);
                RunLevel(EditorLevelDataMgr.GetInstance().CurrentLevel.level_name, replayData);
            }
        }
        //运行当前编辑的关卡
        public void RunLevel(string name, PBMatch3Replay replayData = null)
        {
            // clear the brush preview
            ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_ClearBrush, true, 0f);
            // Event counts and the brush preview are cleared, and m_RunGame is reset, before the
            // scene changes.
            EventCount.GetInstance().Clear();
            m_RunGame = false;
            GlobalProfileData.GetInstance().SetLevelData(EditorLevelDataMgr.GetInstance().CurrentLevel);
            // Null means a normal play; a replay passed from OnRunLevel is handed to the game
            // through GlobalProfileData.
            GlobalProfileData.GetInstance().ReplayData = replayData;
            GameViewUtils.GetInstance().SetDisplaySize(GameViewUtils.GameDisplayWidth, GameViewUtils.GameDisplayHeigth);
            // Loaded by name in single mode, which replaces the editor scene.
            SceneManager.LoadScene(GameViewUtils.GameSceneName);
        }

        //设置当前位置的格子
        IEnumerator DrawLayer(Cell p_cell)
        {
            //设置层
            {
                // Redraws one saved cell in a fixed order: base chip, gravity, birth point,
                // collection point, portal, belt link, then layers, with short waits between
                // steps. filled_layers_id records each group placed and never holds a duplicate.
                PBChip t_chip = EditorChipResourceMgr.GetInstance().GetChipByID(p_cell.init_chip_id);
                if (t_chip != null)
                {
                    EditorLevelDataMgr.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, t_chip, p_cell);
                    if (!p_cell.filled_layers_id.Contains((int)t_chip.group_index))
                    {
                        p_cell.filled_layers_id.Add((int)t_chip.group_index);
                    }
                }
            }
            // Each wait of 0.01 seconds spreads the work of many cells across several frames
            // instead of one.
            yield return new WaitForSeconds(0.01f);

            var t_obj = new List<object>();
            t_obj.Add(p_cell.cell_pos.x);
            t_obj.Add(p_cell.cell_pos.y);
            t_obj.Add(p_cell.gravity_side);

            // Gravity is sent as an event carrying x, y and side, so the handler that stores it
            // must read the parameters in that order.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_SetGravitySide, true, 0.0f, t_obj.ToArray());
            //出生点
            if (p_cell.birth_point != null)
            {
                // The birth-point brush type and pattern index are set before LoadPlace, which
                // lets the placement pick up that pattern.
                PBChip t_chip = EditorChipResourceMgr.GetInstance().GetChipByType(p_cell.birth_point.pattern_type);
                if (t_chip != null)
                {
                    EditorBrithPointMgr.GetInstance()._currentBrushType = t_chip.chip_type;
                    EditorBrithPointMgr.GetInstance()._select_index = (int)p_cell.birth_point.pattern_id;
                    EditorLevelDataMgr.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, t_chip, p_cell);
                    if (!p_cell.filled_layers_id.Contains((int)t_chip.group_index))
                    {
                        p_cell.filled_layers_id.Add((int)t_chip.group_index);
                    }
                }
            }

            yield return new WaitForSeconds(0.01f);
            //收集点
            if (p_cell.collection_point)
            {
                PBChip t_chip = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_CollectionEntry);
                if (t_chip != null)
                {
                    EditorLevelDataMgr.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, t_chip, p_cell);
                    if (!p_cell.filled_layers_id.Contains((int)t_chip.group_index))
                    {
                        p_cell.filled_layers_id.Add((int)t_chip.group_index);
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
            //传送门
            if (p_cell.teleporter != null)
            {
                // A fresh chip carries only the type and group of the resource chip, and it is
                // reused for the exit after its fields are changed.
                PBChip t_chip_temp = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                PBChip t_chip = new PBChip();
                t_chip.chip_type = EChipType.CT_PortalIn;
                t_chip.group_index = t_chip_temp.group_index;
                // The entrance is placed at this cell first; the exit goes to the teleporter
                // target, and only when both succeed are they linked.
                if (EditorLevelDataMgr.GetInstance().Place(p_cell.cell_pos.x, p_cell.cell_pos.y, t_chip, true))
                {
                    t_chip_temp = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                    t_chip.chip_type = EChipType.CT_PortalOut;
                    t_chip.group_index = t_chip_temp.group_index;
                    if (EditorLevelDataMgr.GetInstance().Place(p_cell.teleporter.x, p_cell.teleporter.y, t_chip, true))
                    {
                        EditorLevelDataMgr.GetInstance().SetPortal(p_cell.cell_pos, p_cell.teleporter);
                    }
                    else
                    {
                        // If the exit cannot be placed, the entrance is removed again so no
                        // unpaired portal is left on the board.
                        t_chip_temp = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                        t_chip.chip_type = EChipType.CT_PortalIn;
                        t_chip.group_index = t_chip_temp.group_index;
                        EditorLevelDataMgr.GetInstance().Remove(p_cell.cell_pos.x, p_cell.cell_pos.y, t_chip);
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);

            //周转站连线
            if (p_cell.BeltTranslatePos != null)
            {
                // Links this cell to its belt transfer position using the belt-link chip.
                PBChip t_chip = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_ConveyorBeltLink);
                EditorLevelDataMgr.GetInstance().PlaceLink(p_cell.cell_pos, p_cell.BeltTranslatePos, t_chip);
            }
            yield return new WaitForSeconds(0.01f);

            //设置层
            if (p_cell.cell_layers != null)
            {
                for (int i = 0; i < p_cell.cell_layers.Count; i++)
                {
                    PBChip t_layer_chip = EditorChipResourceMgr.GetInstance().GetChipByID(p_cell.cell_layers[i].chip_id);
                    if (t_layer_chip != null)
                    {

                        // A wall's sides list is indexed by side, so j is the side number and a
                        // grade of -1 means that side has no wall.
                        if (t_layer_chip.chip_type == EChipType.CT_Wall)
                        {
                            List<PBLayerSide> t_sides = p_cell.cell_layers[i].sides;
                            if (t_sides != null)
                            {
                                for (int j = 0; j < t_sides.Count; j++)
                                {
                                    if (t_sides[j].grade != -1)
                                    {
                                        EditorLevelDataMgr.GetInstance().LoadWall(p_cell.cell_pos.x, p_cell.cell_pos.y, j, t_sides[j].grade);
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (t_layer_chip.chip_type == EChipType.CT_InitRandom || t_layer_chip.chip_type == EChipType.CT_InitGroup)
                            {
                                // Random and group chips store a birth pattern; the brush is set
                                // to it before LoadPlace, as with birth points.
                                EditorRandomChipManager.GetInstance()._currentBrushType = t_layer_chip.chip_type;
                                EditorRandomChipManager.GetInstance()._select_index = (int)p_cell.cell_layers[i].birth_pattern_id;
                            }

                            EditorLevelDataMgr.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, t_layer_chip, p_cell);
                            // Two-cell cases also mark the neighbour they cover, at y+1 for 1x2
                            // and at x+1 for 2x1, if that cell exists.
                            if (t_layer_chip.chip_type == EChipType.CT_Case1x2)
                            {
                                Cell t_cell = EditorLevelDataMgr.GetInstance().GetBoardCell(p_cell.cell_pos.x, p_cell.cell_pos.y + 1);
                                if (t_cell != null && !t_cell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                                {
                                    t_cell.filled_layers_id.Add((int)t_layer_chip.group_index);
                                }
                            }
                            if (t_layer_chip.chip_type == EChipType.CT_Case2x1)
                            {
                                Cell t_cell = EditorLevelDataMgr.GetInstance().GetBoardCell(p_cell.cell_pos.x + 1, p_cell.cell_pos.y);
                                if (t_cell != null && !t_cell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                                {
                                    t_cell.filled_layers_id.Add((int)t_layer_chip.group_index);
                                }
                            }
                            if (!p_cell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                            {
                                p_cell.filled_layers_id.Add((int)t_layer_chip.group_index);
                            }
                            yield return new WaitForSeconds(0.01f);
                        }
                    }

                }
            }
            // Counts this cell as finished for Update; the belt and gnome data below are also
            // rebuilt after one more frame.
            m_drawlayerorder++;
            yield return 1;
            EditorLevelDataMgr.GetInstance().ConveyorBeltData();
            EditorLevelDataMgr.GetInstance().GnomesData();
        }
        #endregion

        public bool CheckRunGame(out string p_err, out bool is_err)
        {
            // Only forwards to the data manager; p_err holds the message and is_err tells a hard
            // error from a warning.
            return EditorLevelDataMgr.GetInstance().CheckLevelDataRunable(out p_err, out is_err);
        }

        IEnumerator GetLevelTumbsnailWithQRCode(string qrCodeUrl)
        {
            yield break;
        }

        IEnumerator CaptureLevelScreenshot()
        {
            // Hidden items and the grid panel are switched off for one frame so they are left out
            // of the capture.
            foreach (var item in m_HideForCapture)
            {
                item.SetActive(false);
            }

            m_GridToDisable.GetComponent<EditorGridPanel>().enabled = false;

            // Waiting for the end of the frame lets rendering finish without them before the
            // screen is read.
            yield return new WaitForEndOfFrame();
            var fullScreenshot = ScreenCapture.CaptureScreenshotAsTexture();

            // Everything is restored right after the read, so the editor looks unchanged to the
            // user.
            m_GridToDisable.GetComponent<EditorGridPanel>().enabled = true;

            foreach (var item in m_HideForCapture)
            {
                item.SetActive(true);
            }

            var offset = m_CaptureOffset;
            var size = m_CaptureSize;
            // Example: offset (100, 50) with size (400, 300) copies columns 100–499 and rows
            // 50–349 into a new 400×300 texture.
            var levelColors = fullScreenshot.GetPixels(offset.x, offset.y, size.x, size.y);
            m_LevelScreenShot = new Texture2D(size.x, size.y);
            m_LevelScreenShot.SetPixels(levelColors);
            m_LevelScreenShot.Apply();
        }
    }
}
