/*
 * Removes a character by id through CharacterManager and reports Success.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Config;
    using IxneLix.Common.Utility;
    using UnityEngine;

    [TaskCategory("--Aniland--")]
    public class RemoveCharacter : PersistentAction
    {
        [Tooltip("角色ID")]
        public SharedInt _characterId;
        /// <summary>
        /// The node is marked End in OnStart before the removal runs. The first OnUpdate then
        /// returns Success from the saved status, and a reload does not remove the character again.
        /// </summary>
        public override bool IsSaveOnStart
        {
            get
            {
                return true;
            }
        }

        public override void OnAwake()
        {

        }

        public override void OnStartAction()
        {
            AppFacade.Instance.CharacterManager.RemoveCharacter(_characterId.Value);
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
