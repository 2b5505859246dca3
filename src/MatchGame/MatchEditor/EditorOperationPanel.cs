/*
 * Editor toolbar panel: shows the current brush icon, refreshes an event-count text every frame
 * from the EventCount singleton, and opens editor panels by name through EditorUIMgr from its
 * button handlers. It listens to the static EditorBrush.OnBrushChange event from Start until
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorOperationPanel : UIBase
    {
        public Image BrushImage;

        private Text m_countinfor;


        // Use this for initialization
        void Start()
        {
            try
            {
                // A missing ShowCountInfor child is logged instead of thrown, so Start still
                // reaches the brush subscription.
                m_countinfor = transform.Find("ShowCountInfor").GetComponent<Text>();
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
                  
            EditorBrush.OnBrushChange += OnBrushChange;
        }

        // Update is called once per frame
        void Update()
        {
            m_countinfor.text = SingletonBase<EventCount>.GetInstance().CountInfor;
        }

        void OnDestroy()
        {
            // The event is static, so without this the panel would still be called after it is
            // destroyed.
            EditorBrush.OnBrushChange -= OnBrushChange;
        }

        void OnBrushChange(EditorBrush oldBrush, EditorBrush newBrush)
        {
            // Both arguments are ignored; the icon follows EditorBrush.Current and is hidden when
            // no brush is selected.
            if (EditorBrush.Current == null)
            {
                BrushImage.sprite = null;
                BrushImage.gameObject.SetActive(false);
            }
            else
            {
                BrushImage.sprite = EditorBrush.Current.brush_icon.sprite;
                BrushImage.gameObject.SetActive(true);
            }
        }

        public void OnClickChanceSetting()
        {
            // Clears the current brush through the client event manager before opening the chance
            // settings panel.
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_ClearBrush, true, 0, new object[0]);
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIChanceSetting");
        }

        public void OnClickStarScoreSetting()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIScorePanel");
        }

        public void OnClickAutoGenerateBirthPoints()
        {
        }

        public void OnHeroSetPanelOpen()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIHeroSettingPanel");
        }

        public void OnClickReplay()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIReplayPanel");
        }
        public void OnBoosters()
        {
            Debug.Log("Click the boosters button!");
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelPreviewPanel");
        }
        public void OnBackgrounds()
        {
            Debug.Log("Click the backgrounds button!");
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIBackgroundPanel");
        }
    }
}
