/*
 * A confirm-or-cancel dialog for starting a new level. Start wires its two buttons. Confirm pushes
 * the clear-brush event, asks the level data manager for a new level and closes the dialog. Cancel
 * only closes it.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common.Utility;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class CreatNewLevelPanel : UIBase
    {
        private Button m_agree_btn;
        private Button m_cancel_btn;

        /// <summary>
        /// Cancel leaves the current level untouched and only hides the dialog.
        /// </summary>
        private void OnCancelBtn()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UINewLevelPanel", false, false);
        }

        private void OnSureBtn()
        {
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_ClearBrush, true, 0f, new object[0]);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CreatNewLevel();
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UINewLevelPanel", false, false);
        }

        private void Start()
        {
            // Both lookups expect the children Background/enter and Background/cancel; Find
            // returns null without them and GetComponent on null throws.
            this.m_agree_btn = base.transform.Find("Background/enter").GetComponent<Button>();
            this.m_cancel_btn = base.transform.Find("Background/cancel").GetComponent<Button>();
            this.m_agree_btn.onClick.AddListener(new UnityAction(this.OnSureBtn));
            this.m_cancel_btn.onClick.AddListener(new UnityAction(this.OnCancelBtn));
        }
    }
}
