/*
 * Broadcasts the camera lock state and hides all characters while locking, then shows them again
 * when unlocking. On unlock it also calls PlayAllCloseAnim(false) on the GameView UI and
 * re-confirms the map status. It succeeds on its first update.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.Game;
using IxneLix.MetaGame;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class LockCamera : PersistentAction
    {
        public SharedBool Lock;

        public override void OnStartAction()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.LockCamera, false, 0f, Lock.Value);
            // Characters are visible exactly when the camera is unlocked.
            AppFacade.Instance.CharacterManager.ShowAllCharacters(!Lock.Value);
            if (!Lock.Value)
            {
                MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(false);
                LogicSingleton<PlayerLogic>.GetInstance().MapLogic.ConfirmMapStatus();
            }

        }

        public override TaskStatus OnUpdateAction()
        {
            return TaskStatus.Success;
        }

        public override void PreExport()
        {
        }
    }
}
