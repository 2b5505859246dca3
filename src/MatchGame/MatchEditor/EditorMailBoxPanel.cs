/*
 * Binds two toggles, bg/door and bg/no, to the m_havedoor flag of the EditorLevelDataMgr
 * singleton. Start sets the toggles from the stored flag and writes it back. After that, any
 * toggle change that reports true stores whether the door toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorMailBoxPanel : UIBase
    {
        private Toggle have_toggle;
        private Toggle no_toggle;
        // Use this for initialization
        void Awake()
        {
            have_toggle = transform.Find("bg/door").GetComponent<Toggle>();
            no_toggle = transform.Find("bg/no").GetComponent<Toggle>();
            have_toggle.onValueChanged.AddListener(OnToggleValueChange);
            no_toggle.onValueChanged.AddListener(OnToggleValueChange);
        }
        void Start()
        {
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor)
            {
                have_toggle.isOn = true;
                no_toggle.isOn = false;
            }
            else
            {
                have_toggle.isOn = false;
                no_toggle.isOn = true;
            }
            // Listeners were added in Awake, so setting isOn above may already have called the
            // handler; this call stores the flag even if neither toggle changed.
            OnToggleValueChange(true);
        }

        /// <summary>
        /// Only calls with true update the flag. The value written comes from have_toggle.isOn, not
        /// from the argument or from which toggle fired.
        /// </summary>
        void OnToggleValueChange(bool have)
        {
            if (have == true)
            {
                if (have_toggle.isOn)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor = true;
                }
                else
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor = false;
                }
            }
        }
    }
}
