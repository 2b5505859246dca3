/*
 * Opens the popup panel for a new resident, hero power or design and waits until a confirmation
 * event with a true flag arrives.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Collections;
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Game;
    using IxneLix.Common.Utility;
    using UnityEngine;

    [TaskCategory("--Aniland--")]
    public class PopupUI : PersistentAction
    {
        /// <summary>
        /// The ordinal is sent to the panel: NewResident 0, NewHeroPower 1, NewDesign 2.
        /// </summary>
        public enum Type
        {
            NewResident,
            NewHeroPower,
            NewDesign
        }
        public Type type;
        public SharedString texName;
        public SharedString title;

        private bool confirm;

        public override void OnStartAction()
        {
            confirm = false;
            // The handler is registered before the panel opens and removed in OnEnd.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_ConfirmPopup, EndPopupNode);
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_popupPanel", "popup_open", (int)type, texName.Value, title.Value);
        }

        private IEnumerator OnStartActionAsync()
        {
            yield return MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_popupPanel", "popup_open", (int)this.type, this.texName.Value, this.title.Value);
        }

        public override TaskStatus OnUpdateAction()
        {
            if (confirm)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Task_ConfirmPopup, EndPopupNode);
        }

        public override void PreExport()
        {

        }

        public void EndPopupNode(ClientEvent evt)
        {
            // Takes the event's first parameter as a bool; false leaves the task Running.
            confirm = evt.GetParameter<bool>(0);
            
        }
    }
}
