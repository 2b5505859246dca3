/*
 * Binds the editor's level settings panel to the current level in EditorLevelDataMgr. Awake finds
 * the child controls by path and subscribes to the two refresh events. The RefreshTarget event
 * copies the level name, ID, move limit and first seed into the controls. Edits to the fields are
 * parsed and written back to the current level. The two toggles write the portrait mode and the
 * initial-falling flag.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    public class EditorFeaturePanel : MonoBehaviour
    {
        private Text m_LevelID;
        private InputField m_moves;
        private InputField m_seed;
        private Toggle m_initfalling;
        private Toggle m_Portrait;
        private LevelData m_data;
        void Awake()
        {
            // These paths must match the child hierarchy, or the lookup fails in Awake.
            m_LevelID = transform.Find("LevelId/Text").GetComponent<Text>();
            m_moves = transform.Find("Moves/InputField").GetComponent<InputField>();
            m_seed = transform.Find("Seed/InputField").GetComponent<InputField>();
            m_initfalling = transform.Find("InitFalling").GetComponent<Toggle>();
            m_Portrait = transform.Find("Portrait").GetComponent<Toggle>();
            ClientEventManager.instance.RegisterEvent(EditorEvent.RefreshTarget, RefushData);
            ClientEventManager.instance.RegisterEvent(EditorEvent.RefreshLevelData, Init);
        }
        // Use this for initialization
        void Start()
        {
            // The listeners are added before the portrait toggle is set, so the programmatic
            // change reaches OnPortrait.
            m_moves.onValueChanged.AddListener(SetMovesData);
            m_seed.onValueChanged.AddListener(SetSeedData);
            m_initfalling.onValueChanged.AddListener(OnInitFalling);
            m_Portrait.onValueChanged.AddListener(OnPortrait);
            m_Portrait.isOn = DisplayResolution.GameViewUtils.Portrait;
            // Setting isOn fires the listener only when the value changes, so this direct call
            // applies the setting when the value is unchanged.
            OnPortrait(DisplayResolution.GameViewUtils.Portrait);
        }
        private void Init(ClientEvent eve)
        {
            m_initfalling.isOn = SingletonBase<EditorLevelDataMgr>.GetInstance().InitFallintState;
            // Called directly for the same reason, so the manager gets the flag even when the
            // toggle did not change.
            OnInitFalling(m_initfalling.isOn);
        }
        void OnDestroy()
        {
            ClientEventManager.instance.UnRegisterEvent(EditorEvent.RefreshTarget, RefushData, true);
            ClientEventManager.instance.UnRegisterEvent(EditorEvent.RefreshLevelData, Init, true);
        }
        private void OnPortrait(bool check)
        {
            DisplayResolution.GameViewUtils.Portrait = check;
        }
        private void OnInitFalling(bool check)
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().InitFallintState = check;
        }
        private void RefushData(ClientEvent p_event)
        {
            m_data = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            // For example, a level named "forest" with ID 12 shows as "forest-12".
            m_LevelID.text = string.Format("{0}-{1}", m_data.level_name, m_data.LevelId);
            m_moves.text = m_data.level_goal.limit_steps.ToString();
            // Only the first seed entry is shown and edited.
            m_seed.text = m_data.level_seeds[0].seed.ToString();
        }
	
        // Update is called once per frame
        void Update()
        {

        }
        private void SetMovesData(string p_str)
        {
            int value = 0;
            // When parsing fails, TryParse sets value to 0, so empty or non-numeric text stores 0
            // steps.
            int.TryParse(p_str, out value);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.limit_steps = (uint)value;
        }
        private void SetSeedData(string p_str)
        {
            int value = 0;
            int.TryParse(p_str, out value);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_seeds[0].seed = (uint)value;
        }
    }
}
