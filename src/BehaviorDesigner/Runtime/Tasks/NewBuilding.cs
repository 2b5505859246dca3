/*
 * Drives a building construction step. On start, a coroutine on MapManager flags the player as
 * under construction. It registers listeners for appearance-cancel, appearance-finish and
 * construction-finish events, then loads the building config. An InActive task creates new
 * building data and switches the map to the building's area step. It then either starts appearance
 * selection or splits the build into group indices with SendBuildingEvent as the callback. A
 * Running task restores a saved timed build. OnUpdateAction returns Success only while _end is
 * true, and OnEnd clears the flag and all three listeners.
 */
using System.Collections;
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.MetaGame;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class NewBuilding : PersistentAction
    {
        /// <summary>
        /// 建筑建造ID?
        /// </summary>
        [Tooltip("建造建筑ID")]
        public SharedInt _buildId;

        
        private bool _end;
        private int _startTime;
        private int _duration;
        private bool _beginTimer;

        /// <summary>
        /// Normal buildings for the config id, read only after the map step change has been
        /// awaited.
        /// </summary>
        List<NormalBuilding> buildings;

        public override void OnAwake()
        {
            _end = false;
            _startTime = 0;
            _duration = 0;
            _beginTimer = false;
        }

        public override void OnStartAction()
        {
            // OnStartAction returns at once; the setup below runs across frames on MapManager's
            // coroutine.
            MonoBehaviourSingle<MapManager>.instance.StartCoroutine(OnStartActionAsync());
		}

        private IEnumerator OnStartActionAsync()
        {
            LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.SetFlag(EPlayerFlag.PF_UnderConstruction);
            //建筑外观取消/完成事件注册
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_Building_Cancel_Appearance, CancelBuildingAppearanceEvent);
            // Listeners are registered before the config lookup, so they remain registered until
            // OnEnd even when the config is missing.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_Building_Finish_Appearance, FinishBuildingAppearanceEvent);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Task_FinishBuilding, CompleteConstruct);

            PBBuildingConfig buildingData = AppFacade.Instance.BuildingManager.GetBuildingConfig(_buildId.Value);
            // Without a config the coroutine stops here, after the flag and listeners are set.
            if (null == buildingData)
            {
                yield break;
            }

            // The saved node status picks the path: InActive starts a new build, Running restores
            // one, and any other status does nothing beyond the registrations above.
            if (SavedStatus == eNodeSavedStatus.InActive)
            {
                AppFacade.Instance.BuildingManager.InitNewBuildingData(_buildId.Value);
                // Marks the map as virtual, requests the step change and waits on
                // MapManager.ChangeFlag before reading the buildings.
                MonoBehaviourSingle<MapManager>.GetInstance().isVirtual = true;
                MonoBehaviourSingle<MapManager>.GetInstance().ChangeMapStatusStep(buildingData.areaId, buildingData.stepId);
                yield return MapManager.ChangeFlag;
                buildings = AppFacade.Instance.BuildingManager.GetNormalBuilding(buildingData.id);
                // When the building has appearances, the split into group indices happens later in
                // FinishBuildingAppearanceEvent instead of here.
                if (buildingData.has_appearance)
                {
                    SendSelectEvent();
                }
                else
                {
                    AppFacade.Instance.BuildingManager.DevideBuildingGroupIndex(_buildId.Value, TaskId, SendBuildingEvent);
                }

            }
            else if (SavedStatus == eNodeSavedStatus.Running )
            {
                
                // Without saved building data, nothing is restored.
                PBBuildingData data = LogicSingleton<PlayerLogic>.GetInstance().BuildingLogic.GetBuildingData(buildingData.id);
                          
                if (data != null)
                {
                    // Awaits the asynchronous step change so the buildings can be read afterwards.
                    yield return MonoBehaviourSingle<MapManager>.GetInstance().ChangeMapStatusStepAsync(buildingData.areaId, buildingData.stepId);
                    buildings = AppFacade.Instance.BuildingManager.GetNormalBuilding(buildingData.id);
                    foreach (NormalBuilding building in buildings)
                    {
                        //预建造中的建筑建造状态,且属于在预建造队列中时
                        if (null != building && buildingData.is_spendtime )
                        {
                            _startTime = data.building_time;
                            _duration = buildingData.build_time;
                            _beginTimer = true;
                            SendBuildingEvent(data.building_time, buildingData.build_time);
                            building.PlayAnim("building", null);
                            LogicSingleton<PlayerLogic>.GetInstance().BuildingLogic.SetBuildingState(building.buildId, EBuildingState.BS_Building);
                        }
                    }
                }
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            if (_end)
            {
                // The status is written as End here, on the tick that returns Success.
                SavedStatus = eNodeSavedStatus.End;
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            // Cleanup mirrors the flag and the three registrations made in OnStartActionAsync.
            LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.RemoveFlag(EPlayerFlag.PF_UnderConstruction);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_Building_Cancel_Appearance, CancelBuildingAppearanceEvent, true);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_Building_Finish_Appearance, FinishBuildingAppearanceEvent, true);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Task_FinishBuilding, CompleteConstruct, true);
        }

        public override void PreExport()
        {

        }

        /// <summary>
        /// 取消预建造建筑
        /// </summary>
        /// <param name="evt"></param>
        public void CancelBuildingAppearanceEvent(IxneLix.Common.ClientEvents.ClientEvent evt)
        {
            int taskId = evt.GetParameter<int>(0);
            int buildId = evt.GetParameter<int>(1);
            // Both the task id and the build id must match. Resetting SavedStatus to InActive
            // sends a later restart down the fresh-build path.
            if(taskId == TaskId && buildId == _buildId.Value)
            {
                SavedStatus = eNodeSavedStatus.InActive;
            }
        }

        /// <summary>
        /// 完成建筑升级
        /// </summary>
        /// <param name="evt"></param>
        public void CompleteConstruct(IxneLix.Common.ClientEvents.ClientEvent evt)
        {
            int taskId = evt.GetParameter<int>(0);
            // Only the task id is checked for this event.
            if (taskId == TaskId)
            {
                PBBuildingConfig data = AppFacade.Instance.gameConfigManager.GetISheetById<PBBuildingConfig>(_buildId.Value);
                // For timed builds, the timer panel is closed and construction completed before
                // the status becomes End.
                if (data.is_spendtime)
                {
                    CsToLuaManager.GetInstance().CloseTimerPanel(_buildId.Value);
                    AppFacade.Instance.BuildingManager.CompleteBuildingConstruct(_buildId.Value);
                }
                if (SavedStatus != eNodeSavedStatus.End)
                {
                    SavedStatus = eNodeSavedStatus.End;
                }
            }
        }

        /// <summary>
        /// 预建造建筑外观选择完成
        /// </summary>
        /// <param name="evt"></param>
        public void FinishBuildingAppearanceEvent(IxneLix.Common.ClientEvents.ClientEvent evt)
        {
            int taskId = evt.GetParameter<int>(0);
            int buildId = evt.GetParameter<int>(1);
            // Matching on both ids keeps another task's appearance choice from splitting this
            // build.
            if (taskId == TaskId && buildId == _buildId.Value)
            {
                PBBuildingConfig data = AppFacade.Instance.BuildingManager.GetBuildingConfig(_buildId.Value);
                if (null != data)
                {
                    AppFacade.Instance.BuildingManager.DevideBuildingGroupIndex(buildId, TaskId, SendBuildingEvent);
                }
            }
        }

        private void SendBuildingEvent(int time,int duration)
        {
            // Broadcasts the task id, build id and the given time.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Task_Building, true, 0f, TaskId, _buildId.Value,time);
        }

        private void SendSelectEvent()
        {
            // Asks listeners to begin appearance selection for this task and building.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Task_Building_Start_Appearance, true, 0f, TaskId,_buildId.Value,true);
        }
    }
}
