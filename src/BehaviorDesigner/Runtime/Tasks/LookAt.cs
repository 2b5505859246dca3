/*
 * Turns one character to face another on each tick, looking both up by id when the action starts.
 * It succeeds once the target stops navigating, so the watcher keeps tracking a moving target
 * until it comes to rest.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class LookAt : PersistentAction
    {
        public SharedInt characterID;
        public SharedInt targetID;

        private CharacterBase character;
        private CharacterBase target;

        public override void OnStartAction()
        {
            character = AppFacade.Instance.CharacterManager.GetCharacter(characterID.Value);
            target = AppFacade.Instance.CharacterManager.GetCharacter(targetID.Value);
        }

        public override TaskStatus OnUpdateAction()
        {
            // Turning before the navigation check means the final facing points at the target's
            // resting position.
            character.Turn(target.transform.position, true);
            if (target.IsNavgation)
                return TaskStatus.Running;

            return TaskStatus.Success;
        }

        public override void PreExport()
        {
        }
    }
}
