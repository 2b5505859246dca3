/*
 * Deletes a building from both the player's building data and the map, then reports Success.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Config;
    using IxneLix.Common.Utility;
    using IxneLix.Match3;
    using UnityEngine;

    [TaskCategory("--Aniland--")]
    public class RemoveBuilding : PersistentAction
    {
        [Tooltip("删除建筑ID")]
        public SharedInt _buildId;
        
        public override void OnAwake()
        {

        }

        /// <summary>
        /// After the first Success the node is saved as End, so a reloaded tree does not remove the
        /// building again.
        /// </summary>
        public override bool IsSaveOnFinish
	    {
	        get
	        {
	            return true;
	        }
	    }

        public override void OnStartAction()
        {
            LogicSingleton<PlayerLogic>.GetInstance().BuildingLogic.RemoveBuildingData(_buildId.Value);
            AppFacade.Instance.BuildingManager.RemoveNormalBuilding(_buildId.Value);
        }

        public override TaskStatus OnUpdateAction()
        {
            return TaskStatus.Success;
        }

        public override void OnEnd()
        {

        }

        public override void PreExport()
        {

        }
    }
}
