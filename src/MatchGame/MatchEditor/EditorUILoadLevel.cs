/*
 * Shows a picker of level folders, lists the level files of the chosen folder, and loads the
 * clicked one into the editor. OnEnable builds folders from DataManager.rootList.sub_lists and
 * lists each folder's levels from that data. OnFirstTimeLoad builds folders from Folders and lists
 * the files actually present on disk. Folder and file items come from two object pools and are
 * pushed back when a folder is re-selected. The search box hides listed files whose label does not
 * contain the typed text, ignoring case.
 */
using MatchGame;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.IO;
using System.Xml.Serialization;
using IxneLix.Common.Match3;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class EditorUILoadLevel : UIBase
    {
        public VerticalLayoutGroup FoldersLayoutGroup;
        public GridLayoutGroup LevelFilesLayoutGroup;
        public RectTransform FoldersRectTransform;
        public RectTransform FilesRectTransform;
        public InputField InputField;

        /// <summary>
        /// Pools for folder toggles and file items; children of the two RectTransforms are pushed
        /// back here before rebuilding.
        /// </summary>
        private EditorGameObjectPool _pool;
        private EditorGameObjectPool _levelFilePool;
        private ToggleGroup _toggleGroup;
        /// <summary>
        /// Folder toggle last turned on, so OnShow can rebuild its file list; null means no folder
        /// is open.
        /// </summary>
        private Toggle _activeToggle;

        /// <summary>
        /// Label text of the last folder toggle that changed state, set even when it turns off, and
        /// used to build folder paths.
        /// </summary>
        private string m_curFolder;
        /// <summary>
        /// File items currently listed, which are the only ones the search box filters.
        /// </summary>
        private List<GameObject> _files;
        bool is_first;

        /// <summary>
        /// Awake runs before OnEnable, so _files exists before any folder handler clears or fills
        /// it.
        /// </summary>
        void Awake()
        {
            InputField.onValueChanged.AddListener(OnSearchTextChange);
            _files = new List<GameObject>();
        }

        //在输入框输入变化时，实时搜索与输入文本匹配的关卡
        private void OnSearchTextChange(string str)
        {
            for (int i = 0; i < _files.Count; i++)
            {
                Text txt_file = _files[i].transform.Find("Text").GetComponent<Text>();
                var str_title = txt_file.text.ToLower();
                _files[i].SetActive(str_title.Contains(str.ToLower()));
            }
        }
        void Start()
        {
            if (!is_first)
            {
                is_first = true;
            }
        }
        void OnEnable()
        {
            _toggleGroup = FoldersRectTransform.GetComponent<ToggleGroup>();
            GameObject prefab = Resources.Load("Extension/LevelFolderToggle") as GameObject;
            // On re-enable, existing folder toggles go back to the pool and are detached so the
            // loop below does not add duplicates.
            if (_pool != null)
            {
                FoldersRectTransform.ForeachChild(child => { _pool.Push(child.gameObject); });
                FoldersRectTransform.DetachChildren();
            }
            _pool = _pool ?? new EditorGameObjectPool(prefab);

            GameObject prefabFileItem = Resources.Load("Extension/LevelFileItem") as GameObject;
            // The file pool is created anew on every enable, while the folder pool is reused.
            _levelFilePool = new EditorGameObjectPool(prefabFileItem);

            if (_pool != null)
            {
                foreach (var subList in DataManager.rootList.sub_lists)
                {
                    var folder = _pool.Pop();
                    folder.transform.SetParent(FoldersRectTransform);
                    folder.transform.localScale = Vector3.one;
                    var toggle = folder.GetComponent<Toggle>();
                    toggle.group = _toggleGroup;
                    var labelText = folder.transform.Find("Label").GetComponent<Text>();
                    labelText.text = subList.alias_name;
                    // Pooled toggles keep old listeners, so they are cleared before a handler for
                    // this folder is added.
                    toggle.onValueChanged.RemoveAllListeners();
                    toggle.onValueChanged.AddListener((selected) =>
                    {
                        var folderName = toggle.transform.Find("Label").GetComponent<Text>();
                        m_curFolder = folderName.text;
                        if (selected)
                        {
                            _activeToggle = toggle;

                            #region 回收前一个文件夹中的关卡文件
                            //回收前一个文件夹中的关卡文件
                            FilesRectTransform.ForeachChild(child =>
                            {
                                _levelFilePool.Push(child.gameObject);
                            });
                            //无论是Active还是非Active，都取消子节点，提高性能
                            FilesRectTransform.DetachChildren(); //SetParent to null
                            #endregion

                            // With root alias "A" and folder "B", this gives AppContentPath +
                            // "Levels/A/B/".
                            string folderPath = string.Format("{0}Levels/{1}/{2}/", ResourcesPath.AppContentPath, DataManager.rootList.alias_name, m_curFolder);

                            _files.Clear();
                            foreach (var level in subList.levels)
                            {
                                var file = _levelFilePool.Pop();
                                file.transform.SetParent(FilesRectTransform);
                                file.transform.localScale = Vector3.one;
                                var btn = file.GetComponent<Button>();
                                var btnText = file.transform.Find("Text").GetComponent<Text>();
                                // A level with alias "L" and id 3 is shown as "L - 3" and loads
                                // "L_3.xml" from folderPath.
                                btnText.text = level.alias_name + " - " + level.level_id;
                                btn.onClick.RemoveAllListeners();
                                btn.onClick.AddListener(() =>
                                {
                                    SelectLevel(folderPath, level.alias_name + "_" + level.level_id);
                                });
                                file.SetActive(true);
                                _files.Add(file);
                            }
                        }
                    });
                    folder.SetActive(true);
                }
            }
            // Starts with no folder selected, so no file list shows until the user picks a folder.
            _toggleGroup.SetAllTogglesOff();
            _activeToggle = null;
        }
        /// <summary>
        /// Builds fresh pools each call and one toggle per name in Folders; unlike OnEnable, files
        /// are read from disk when a folder is picked.
        /// </summary>
        public void OnFirstTimeLoad()
        {
            _toggleGroup = FoldersRectTransform.GetComponent<ToggleGroup>();
            GameObject prefab = Resources.Load("Extension/LevelFolderToggle") as GameObject;
            _pool = new EditorGameObjectPool(prefab);

            GameObject prefabFileItem = Resources.Load("Extension/LevelFileItem") as GameObject;
            _levelFilePool = new EditorGameObjectPool(prefabFileItem);

            if (_pool != null)
            {
                foreach (string folder in Folders)
                {
                    GameObject folderObj = _pool.Pop();
                    folderObj.transform.SetParent(FoldersRectTransform);
                    folderObj.transform.localScale = Vector3.one;
                    Toggle toggle = folderObj.GetComponent<Toggle>();
                    toggle.group = _toggleGroup;
                    Text labelText = folderObj.transform.Find("Label").GetComponent<Text>();
                    labelText.text = folder;
                    toggle.onValueChanged.RemoveAllListeners();
                    toggle.onValueChanged.AddListener((selected) =>
                    {
                        Text folderName = toggle.transform.Find("Label").GetComponent<Text>();
                        m_curFolder = folderName.text;
                        if (selected)
                        {
                            _activeToggle = toggle;

                            #region 回收前一个文件夹中的关卡文件
                            //回收前一个文件夹中的关卡文件
                            FilesRectTransform.ForeachChild(child =>
                            {
                                _levelFilePool.Push(child.gameObject);
                            });
                            //无论是Active还是非Active，都取消子节点，提高性能
                            FilesRectTransform.DetachChildren(); //SetParent to null
                            #endregion

                            string folderPath = string.Format("{0}Levels/{1}/{2}/", ResourcesPath.AppContentPath, DataManager.rootList.alias_name, m_curFolder);
                            _files.Clear();
                            // A missing directory leaves the file list empty.
                            if (Directory.Exists(folderPath))
                            {
                                string[] filePaths = Directory.GetFiles(folderPath);
                                for (int j = 0; j < filePaths.Length; j++)
                                {
                                    // The name is shown without its extension, and clicking it
                                    // loads that name plus ".xml". For example, "L_3.xml" shows as
                                    // "L_3" and loads ".../L_3.xml".
                                    string fileName = Path.GetFileNameWithoutExtension(filePaths[j]);
                                    GameObject file = _levelFilePool.Pop();
                                    file.transform.SetParent(FilesRectTransform);
                                    file.transform.localScale = Vector3.one;
                                    Button btn = file.GetComponent<Button>();
                                    Text btnText = file.transform.Find("Text").GetComponent<Text>();
                                    btnText.text = fileName;
                                    btn.onClick.RemoveAllListeners();
                                    btn.onClick.AddListener(() =>
                                    {
                                        SelectLevel(folderPath, btnText.text);
                                    });
                                    file.SetActive(true);
                                    _files.Add(file);
                                }
                            }
                        }
                    });
                    folderObj.SetActive(true);
                }
            }
            // Same reset as in OnEnable: nothing selected and no active folder.
            _toggleGroup.SetAllTogglesOff();
            _activeToggle = null;
        }

        //显示关卡选择框时
        public void OnShow()
        {
            //重新刷新列表
            if (_activeToggle != null)
            {
                //为了刷新 folder 下的文件，强制选中一次
                _activeToggle.isOn = false;
                // The off step is needed because setting isOn to its current value raises no
                // event; the handler then recycles the items and lists the folder again.
                _activeToggle.isOn = true;
            }
        }

        /// <summary>
        /// Hides this panel by the same name that SelectLevel uses.
        /// </summary>
        public void OnClickClose()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UILoadLevel");
        }

        //点击关卡文件后的回调方法
        private void SelectLevel(string dir, string levelFileName)
        {
            // The panel is hidden first, then the level is loaded from dir + name + ".xml". For
            // example, dir ".../Levels/A/B/" and name "L_3" give ".../Levels/A/B/L_3.xml".
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UILoadLevel");
            string path = string.Format("{0}{1}.xml", dir, levelFileName);
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(path);
        }
    }
}
