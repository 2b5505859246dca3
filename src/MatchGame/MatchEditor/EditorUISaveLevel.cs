/*
 * Drives the save-level dialog: one folder toggle per sub-list of the root level list, a file-name
 * field and an error label. Each time the panel is enabled it pops toggles from a new pool, labels
 * them with the sub-list alias and maps that alias to a folder path. OK takes the first active
 * toggle's label, looks up its path and asks the level data manager to save under the trimmed file
 * name. Cancel and close only hide the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using IxneLix.Common.Resource;

namespace MatchGame.MatchEditor
{
    public class EditorUISaveLevel : UIBase
    {
        public RectTransform FoldersRectTransform;

        public InputField InputField;

        public Text ErrorMessage;

        private EditorGameObjectPool _pool;

        private ToggleGroup _toggleGroup;

        private bool is_first = false;

        // the key is a pb_config.level_list_detail.alias_name,the value is the path of a pb_config.level_list_detail
        private Dictionary<string, string> _nameToPath;

        void Awake()
        {
            _nameToPath = new Dictionary<string, string>();
        }

        // Use this for initialization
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

            GameObject toggleTemplate = Resources.Load("Extension/LevelFolderToggle") as GameObject;

            _pool = new EditorGameObjectPool(toggleTemplate);

            IxneLix.Common.Config.PBLevelListDetail rootList = IxneLix.Common.Match3.DataManager.rootList;

            // init toggles
            if (_pool != null)
            {
                _nameToPath.Clear();
                foreach (IxneLix.Common.Config.PBLevelListDetail listDetail in rootList.sub_lists)
                {
                    GameObject toggleGO = _pool.Pop();

                    toggleGO.transform.SetParent(FoldersRectTransform);
                    toggleGO.transform.localScale = Vector3.one;

                    Toggle toggle = toggleGO.GetComponent<Toggle>();

                    toggle.group = _toggleGroup;

                    Text text = toggleGO.transform.Find("Label").GetComponent<Text>();

                    text.text = listDetail.alias_name;

                    // Example: root alias "Main" and sub-list alias "World1" give AppContentPath +
                    // "Levels/Main/World1/". The indexer overwrites, so a repeated alias keeps the
                    // last path.
                    _nameToPath[listDetail.alias_name] = ResourcesPath.AppContentPath + "Levels/" + rootList.alias_name + "/" + listDetail.alias_name + "/";

                    toggleGO.SetActive(true);
                }
            }

            _toggleGroup.allowSwitchOff = false;
            // SetAllTogglesOff leaves every toggle off even though switch-off is disallowed, so
            // the user must pick a folder before OK can succeed.
            _toggleGroup.SetAllTogglesOff();

            InputField.onValueChanged.AddListener((str ) => {
                return;
            });
        }

        /// <summary>
        /// Labels toggles from Folders without adding entries to _nameToPath; OnClickOk looks up
        /// folder paths only in that map.
        /// </summary>
        public void OnFirstTimeLoad()
        {
            _toggleGroup = FoldersRectTransform.GetComponent<ToggleGroup>();

            GameObject toggleTemplate = Resources.Load("Extension/LevelFolderToggle") as GameObject;

            _pool = new EditorGameObjectPool(toggleTemplate);

            // init toggles
            if (_pool != null)
            {
                foreach (string name in Folders)
                {
                    GameObject toggleGO = _pool.Pop();

                    toggleGO.transform.SetParent(FoldersRectTransform);
                    toggleGO.transform.localScale = Vector3.one;

                    Toggle toggle = toggleGO.GetComponent<Toggle>();

                    toggle.group = _toggleGroup;

                    Text text = toggleGO.transform.Find("Label").GetComponent<Text>();

                    text.text = name;

                    toggleGO.SetActive(true);
                }
            }

            _toggleGroup.allowSwitchOff = false;
            _toggleGroup.SetAllTogglesOff();

            InputField.onValueChanged.AddListener((str) => {
                return;
            });
        }

        public void OnClickOk()
        {
            string fileName = InputField.text.Trim();

            string parentName = string.Empty;

            IEnumerable<Toggle> activeToggles = _toggleGroup.ActiveToggles();
            // Only the first active toggle's label is used; with none active parentName stays
            // empty and the error is shown.
            foreach (Toggle t in activeToggles)
            {
                Text text = t.transform.Find("Label").GetComponent<Text>();

                parentName = text.text;

                break;
            }

            if (string.IsNullOrEmpty(parentName))
            {
                ErrorMessage.text = "Please select a parent path";
                return;
            }

            else
            {
                ErrorMessage.text = string.Empty;
            }

            // The dialog is hidden before saving, so ErrorMessage cannot show anything raised
            // during the save.
            EditorUIMgr.GetInstance().HideUI("UISaveLevel");


            // The label must be a key added while building toggles; otherwise the indexer throws
            // KeyNotFoundException.
            string parentFolder = _nameToPath[parentName];

            EditorLevelDataMgr.GetInstance().SaveFileToLocal(parentFolder,fileName);            
        }

        public void OnClickCancel()
        {
            EditorUIMgr.GetInstance().HideUI("UISaveLevel");
        }

        public void OnClickClose()
        {
            EditorUIMgr.GetInstance().HideUI("UISaveLevel");
        }

        public GameObject FirstSelectedGameObject()
        {
            return InputField.gameObject;
        }
    }
}
