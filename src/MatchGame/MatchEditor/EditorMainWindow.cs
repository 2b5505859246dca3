/*
 * Scene entry point for the level editor. Awake sets the display size and, while the static flag
 * is unset, initializes a fixed set of singletons. It then registers four managers and calls
 * Initialize and then LoadDefault on each, in list order. Update ticks the registered managers
 * every frame, and ManagersClear and ManagersLoadDefault fan out to them. OnDestroy resets the
 * flag and the list so that a later instance initializes again. Start prepares the level folder
 * and loads the last edited level after a delay, while ShowTip and HideTip place and hide a text
 * tip.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using DisplayResolution;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorMainWindow : MonoBehaviour
    {
        /// <summary>
        /// Set to the latest instance in Awake; OnDestroy does not clear it.
        /// </summary>
        public static EditorMainWindow Inst = null;

        /// <summary>
        /// Static, so it outlives any one instance; OnDestroy resets it so the next Awake runs
        /// initialization again.
        /// </summary>
        private static bool s_Inited = false;
        private GameObject m_clone;

        public RectTransform TipObj;
        public Text TipText;

        /// <summary>
        /// Static list filled only inside the s_Inited guard, so each manager is registered once
        /// per init cycle. The order here is the order in which Initialize, LoadDefault, Update and
        /// Clear reach the managers.
        /// </summary>
        private static List<IEditorManagerBase> _managers = new List<IEditorManagerBase>();

        public static bool IsHaveUsed = false;

        void Awake()
        {
            SingletonBase<GameViewUtils>.GetInstance().SetDisplaySize(GameViewUtils.EditorDisplayWidth, GameViewUtils.EditorDisplayHeigth);

            Inst = this;

            if (!s_Inited)
            {
                s_Inited = true;
                

                SingletonBase<EditorChipResourceMgr>.GetInstance().Init();
                SingletonBase<EditorUIMgr>.GetInstance().InitUIManager();
                SingletonBase<EditorLevelDataMgr>.GetInstance().Init();
                SingletonBase<EditorBrithPointMgr>.GetInstance().Init();
				SingletonBase<EditorRandomChipManager>.GetInstance().Init();
                SingletonBase<EventCount>.GetInstance().Init();
                SingletonBase<LevelTargetDataManager>.GetInstance().Init();
				
                _managers.Add(SingletonBase<EditorChipEventManager>.GetInstance());
                _managers.Add(SingletonBase<EditorLocalizationManager>.GetInstance());
                _managers.Add(SingletonBase<EditorOperationManager>.GetInstance());
                _managers.Add(SingletonBase<EditorCameraManager>.GetInstance());

                for (int i = 0; i < _managers.Count; ++i)
                {
                    _managers[i].Initialize();
                    _managers[i].LoadDefault();
                }
            }
        }

        /// <summary>
        /// Resets the static init state and clears shared singleton data, so a new instance starts
        /// from a fresh initialization in Awake.
        /// </summary>
        void OnDestroy()
        {
            s_Inited = false;
            _managers.Clear();
            SingletonBase<EditorLevelDataMgr>.GetInstance().Clear();
            SingletonBase<LevelTargetDataManager>.GetInstance().Clear();
            SingletonBase<EventCount>.GetInstance().Clear();
            MonoBehaviourSingle<IxneLix.Common.SpineManager>.GetInstance().ClearAll();
        }

        void LoadLevel()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadLastEditorLevel();
        }

        void Start()
        {
            Shader.SetGlobalVector("_WorldPos", new Vector4(-10000, 10000, -10000, 10000));

            // the level library (Levels/<root>/<folder>/) on the first start, as the update makes its bundle folder;
            // the root is the level server's, which pulled folders join
            string levels = ResourcesPath.AppContentPath + "Levels/";
            if (!Directory.Exists(levels))
            {
                // CreateDirectory builds every missing folder in the path, so this one call
                // creates Levels and both subfolders; an existing Levels folder skips the step
                // entirely.
                Directory.CreateDirectory(levels + "M3 Level Lib/Local/");
            }

            // Invoke looks up LoadLevel by its string name, so renaming that method stops the
            // delayed load from running.
            Invoke("LoadLevel", 1.5f);
            
        }

        void Update()
        {
            for (int i = 0; i < _managers.Count; ++i)
            {
                _managers[i].Update();
            }
        }

        public void ManagersClear()
        {
            for (int i = 0; i < _managers.Count; ++i)
            {
                _managers[i].Clear();
            }
        }

        public void ManagersLoadDefault()
        {
            for (int i = 0; i < _managers.Count; ++i)
            {
                _managers[i].LoadDefault();
            }
        }

        public void ShowTip(string str, Vector2 screenPos)
        {
            Vector2 retPos;
            // Converts the screen point into the space of TipObj's parent using the camera from
            // EditorUIConfig; if the conversion fails, the tip is left as it was.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(TipObj.parent as RectTransform, screenPos, EditorUIConfig.Inst.Camera, out retPos))
            {
                TipObj.gameObject.SetActive(true);
                TipObj.transform.localPosition = retPos;
                TipText.text = str;
            }
        }

        public void HideTip()
        {
            TipObj.gameObject.SetActive(false);
        }
    }
}
