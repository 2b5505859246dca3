/*
 * Keeps the map parts of a player profile in memory: grid status, public areas, blueprints,
 * permits and roads. PlayerLogicBase.LoadData stores the profile, lets the subclass index its
 * lists into dictionaries keyed by id, then registers message handlers; SaveData copies the
 * dictionaries back into the profile lists. Grid status has two layers: previewed changes go into
 * a virtual dictionary that lookups check first, and ConfirmMapStatus merges them into the real
 * one. Area progress is driven by config sheets: completing a trigger adds milestone points,
 * unlocks more triggers and, at 100, unlocks more areas.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IxneLix.Match3
{
    /// <summary>
    /// Signature of OnMapStatusStepIdxChange, raised with the values just written to the virtual
    /// grid status.
    /// </summary>
    public delegate void HandlePlayerMapStatusStepIdxChange(int gridIdx, string statusId, int stepIdx);

    public abstract class PlayerLogicBase
    {
        protected PBPlayerProfile m_PlayerData;

        /// <summary>
        /// The profile must be set before OnLoadData reads it, and handlers are registered only
        /// after the data is indexed; each call registers the handlers again.
        /// </summary>
        public void LoadData(PBPlayerProfile pb)
        {
            m_PlayerData = pb;

            OnLoadData();
            RegisterMessages();
        }

        public void SaveData()
        {
            OnSaveData();
        }

        protected abstract void OnLoadData();

        protected abstract void OnSaveData();

        protected abstract void RegisterMessages();

        /// <summary>
        /// Both helpers forward to the GameMessageManager singleton, so subclasses need no direct
        /// reference to it.
        /// </summary>
        protected void MsgRegister<T>(EMessageId msgId, GameMessageManager.ProtobufMessageDelegate<T> callback) where T : class
        {
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().RegisterHandler(msgId, callback);
        }

        protected void DoSendMessage<T>(EMessageId msgId, T msg, EMessageCode code = EMessageCode.CODE_Success) where T : class
        {
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().SendMessage(msgId, msg, code);
        }
    }

    public class PlayerMapLogic : PlayerLogicBase
    {
        // record real map grid status, it is loaded from the protobuf
        private Dictionary<int, PBMapGridStatusData> _mapStatusData = new Dictionary<int, PBMapGridStatusData>();

        // record fake map grid status, it is changed while preview
        private Dictionary<int, PBMapGridStatusData> _virtualMapStatusData = new Dictionary<int, PBMapGridStatusData>();

        /// <summary>
        /// These dictionaries mirror profile lists of the same kind; OnSaveData rebuilds those
        /// lists from them, so changes made here reach the profile only on save.
        /// </summary>
        private Dictionary<int, PBPublicAreaData> _publicAreaDic = new Dictionary<int, PBPublicAreaData>();

        private Dictionary<int, PBBluePrintData> _bluePrintDic = new Dictionary<int, PBBluePrintData>();

        private Dictionary<int, PBPermitData> _permitDataDic = new Dictionary<int, PBPermitData>();

        private Dictionary<int, PBRoadData> _roadDataDic = new Dictionary<int, PBRoadData>();

        public event HandlePlayerMapStatusStepIdxChange OnMapStatusStepIdxChange;

        public string MapId => m_PlayerData.cur_map_id;

        protected override void OnLoadData()
        {
            // Clearing plus the ContainsKey check let duplicate grid indices keep their first
            // entry; the lists below use Add, which throws ArgumentException on a repeated id.
            _mapStatusData.Clear();
            List<PBMapGridStatusData> status = m_PlayerData.map_status;
            for (int i = 0; i < status.Count; i++)
            {
                if (!_mapStatusData.ContainsKey(status[i].grid_idx))
                {
                    _mapStatusData.Add(status[i].grid_idx, status[i]);
                }
            }

            for (int i = 0; i < m_PlayerData.public_datas.Count; i++)
            {
                _publicAreaDic.Add(m_PlayerData.public_datas[i].id, m_PlayerData.public_datas[i]);
            }

            for (int i = 0; i < m_PlayerData.permit_datas.Count; i++)
            {
                _permitDataDic.Add(m_PlayerData.permit_datas[i].id, m_PlayerData.permit_datas[i]);
            }
            for (int i = 0; i < m_PlayerData.bluePrint_datas.Count; i++)
            {
                _bluePrintDic.Add(m_PlayerData.bluePrint_datas[i].id, m_PlayerData.bluePrint_datas[i]);
            }

            for (int i = 0; i < m_PlayerData.road_datas.Count; i++)
            {
                _roadDataDic.Add(m_PlayerData.road_datas[i].roadId, m_PlayerData.road_datas[i]);
            }
        }

        protected override void RegisterMessages()
        {
        }

        protected override void OnSaveData()
        {
            // Each list is emptied and refilled in dictionary enumeration order; only confirmed
            // grid status is written, so preview entries still in the virtual dictionary are not
            // saved.
            m_PlayerData.public_datas.Clear();
            foreach (var kv in _publicAreaDic)
            {
                m_PlayerData.public_datas.Add(kv.Value);
            }

            m_PlayerData.bluePrint_datas.Clear();
            foreach (var kv in _bluePrintDic)
            {
                m_PlayerData.bluePrint_datas.Add(kv.Value);
            }

            m_PlayerData.permit_datas.Clear();
            foreach (var kv in _permitDataDic)
            {
                m_PlayerData.permit_datas.Add(kv.Value);
            }

            m_PlayerData.road_datas.Clear();
            foreach (var kv in _roadDataDic)
            {
                m_PlayerData.road_datas.Add(kv.Value);
            }

            m_PlayerData.map_status.Clear();
            foreach (var kv in _mapStatusData)
            {
                m_PlayerData.map_status.Add(kv.Value);
            }
        }

        /// <summary>
        /// Get map grid status, the status data was stored in player profile or server(not implemented)
        /// </summary>
        /// <param name="gridIdx"></param>
        /// <returns></returns>
        public PBMapGridStatusData GetMapStatusData(int gridIdx)
        {
            // Preview data takes precedence: a grid changed by SetMapStatusStepIdx reads back its
            // virtual entry until confirmed; null means the grid is in neither dictionary.
            if (_virtualMapStatusData.TryGetValue(gridIdx, out PBMapGridStatusData data))
            {
                return data;
            }

            if (_mapStatusData.TryGetValue(gridIdx, out data))
            {
                return data;
            }

            return null;
        }

        public void ConfirmMapStatus()
        {
            // Merges every preview entry into the real status, creating missing entries. An empty
            // status_id keeps the real status and step but still copies availability; e.g. a
            // preview of grid 5 with status "" and available false leaves grid 5's status alone
            // and marks it unavailable. The virtual layer is emptied afterwards.
            foreach (KeyValuePair<int, PBMapGridStatusData> kv in _virtualMapStatusData)
            {
                if (!_mapStatusData.TryGetValue(kv.Key, out var data))
                {
                    data = new PBMapGridStatusData();
                    _mapStatusData.Add(kv.Key, data);
                }
                data.grid_idx = kv.Value.grid_idx;
                if (!string.IsNullOrEmpty(kv.Value.status_id))
                {
                    data.status_id = kv.Value.status_id;
                    data.step_idx = kv.Value.step_idx;
                }
                data.available = kv.Value.available;
            }
            _virtualMapStatusData.Clear();
        }

        /// <summary>
        /// Confirms a single grid like ConfirmMapStatus, except availability is combined with AND,
        /// so a grid already unavailable stays so; a grid with no preview entry is left untouched.
        /// </summary>
        void ConfirmMapStatusStepIdx(int gridIdx)
        {
            if (_virtualMapStatusData.TryGetValue(gridIdx, out var tmpdata))
            {
                if (!_mapStatusData.TryGetValue(gridIdx, out var data))
                {
                    data = new PBMapGridStatusData();
                    _mapStatusData.Add(gridIdx, data);
                }
                data.grid_idx = gridIdx;
                if (!string.IsNullOrEmpty(tmpdata.status_id))
                {
                    data.status_id = tmpdata.status_id;
                    data.step_idx = tmpdata.step_idx;
                }
                data.available &= tmpdata.available;
                _virtualMapStatusData.Remove(gridIdx);
            }
        }

        /// <summary>
        /// Writes only to the preview layer and raises the change event; nothing reaches the real
        /// status or the profile until a confirm call. An existing preview entry is overwritten
        /// field by field.
        /// </summary>
        public void SetMapStatusStepIdx(int gridIdx, string statusId, int stepIdx, bool available, bool justAvailable)
        {
            if (!_virtualMapStatusData.TryGetValue(gridIdx, out var data))
            {
                data = new PBMapGridStatusData();
                data.available = true;
                _virtualMapStatusData.Add(gridIdx, data);
            }
            data.grid_idx = gridIdx;
            data.status_id = statusId;
            data.step_idx = stepIdx;
            data.available = available;

            RaiseOnMapStatusStepIdxChange(gridIdx, statusId, stepIdx);
        }

        public void RaiseOnMapStatusStepIdxChange(int gridIdx, string statusId, int stepIdx)
        {
            OnMapStatusStepIdxChange?.Invoke(gridIdx, statusId, stepIdx);
        }

        public bool HasPublicArea()
        {
            return _publicAreaDic.Count != 0;
        }

        public void AddNewPublicArea(int id)
        {

            // Adding an existing area is a no-op, so its milestone and triggers are kept; a new
            // one starts at milestone 0 with its config's initial triggers.
            if (_publicAreaDic.ContainsKey(id))
            {
                return;
            }

            PBPublicAreaConfig config = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicAreaConfig>(id);

            PBPublicAreaData data = new PBPublicAreaData()
            {
                id = id,
                milestone = 0,
                done = false
            };
            data.unlockedTriggers.AddRange(config.initialTrigger);

            _publicAreaDic.Add(id, data);
        }

        public int GetPublicAreaMilestone(int id)
        {
            if (_publicAreaDic.TryGetValue(id, out var data))
            {
                return data.milestone;
            }

            return 0;
        }

        public List<int> GetUnreadyPublicAreas()
        {
            List<int> areaList = new List<int>();
            foreach (var data in _publicAreaDic)
            {
                if (!data.Value.done)
                {
                    areaList.Add(data.Key);
                }
            }

            return areaList;
        }

        public List<int> GetUnlockTriggerIds()
        {

            // Collects the open triggers of every area not yet done; a trigger held by two areas
            // appears twice.
            List<int> areaList = GetUnreadyPublicAreas();
            List<int> triggerList = new List<int>();
            foreach (int id in areaList)
            {
                if (_publicAreaDic.TryGetValue(id, out var data))
                {
                    triggerList.AddRange(data.unlockedTriggers);
                }
            }

            return triggerList;
        }

        /// <summary>
        /// Returns the first area in enumeration order whose open triggers contain triggerId, or 0
        /// when none does.
        /// </summary>
        public int GetTriggerArea(int triggerId)
        {
            int areaId = 0;
            foreach (var areaData in _publicAreaDic)
            {
                if (areaData.Value.unlockedTriggers.Contains(triggerId))
                {
                    areaId = areaData.Key;

                    break;
                }
            }

            return areaId;
        }

        public List<int> GetAreaTriggers(int areaId)
        {

            if (_publicAreaDic.TryGetValue(areaId, out var data))
            {
                // This is the stored list itself, so changes made by the caller change the area's
                // data; an unknown area gets a new empty list.
                return data.unlockedTriggers;
            }

            return new List<int>();
        }

        /// <summary>
        /// 推进城区进度
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="triggerId"></param>
        /// <returns>area是否已完成</returns>
        public bool CompletePublicAreaTrigger(int areaId, int triggerId)
        {
            // An unknown area changes nothing and returns false. Otherwise the trigger is removed,
            // its config milestone added and the triggers it unlocks appended; e.g. milestone 80
            // plus a trigger worth 30 gives 110, which marks the area done and adds every area in
            // unlockAreaIds.
            if (_publicAreaDic.TryGetValue(areaId, out var areaData))
            {
                areaData.unlockedTriggers.Remove(triggerId);

                PBPublicTrigger triggerConfig = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicTrigger>(triggerId);
                areaData.milestone += triggerConfig.milestone;
                areaData.unlockedTriggers.AddRange(triggerConfig.unlockTriggerIds);

                if (areaData.milestone >= 100)
                {
                    areaData.done = true;

                    var config = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicAreaConfig>(areaId);
                    foreach (var id in config.unlockAreaIds)
                    {
                        AddNewPublicArea(id);
                    }

                    return true;
                }
            }

            return false;
        }

        public bool HasBluePrint()
        {
            return _bluePrintDic.Count != 0;
        }

        /// <summary>
        /// Always stores a fresh record with done false, so re-adding an id resets it.
        /// </summary>
        public void AddNewBluePrintData(int id)
        {
            PBBluePrintData data = new PBBluePrintData()
            {
                id = id,
                done = false,
            };

            if (_bluePrintDic.ContainsKey(id))
            {
                _bluePrintDic[id] = data;
            }
            else
            {
                _bluePrintDic.Add(id, data);
            }
        }

        /// <summary>
        /// Items of every stored blueprint area are included, done or not; ids with no config entry
        /// are skipped.
        /// </summary>
        public List<int> GetAvailableBluePrintItem()
        {
            List<int> bluePrintItems = new List<int>();
            foreach (var areaData in _bluePrintDic)
            {

                PBBluePrintAreaConfig itemConfig = AppFacade.Instance.gameConfigManager.GetISheetById<PBBluePrintAreaConfig>(areaData.Key);
                if (itemConfig != null)
                {
                    bluePrintItems.AddRange(itemConfig.itemIds);
                }
            }

            return bluePrintItems;
        }

        public bool HasPermitData()
        {
            return _permitDataDic.Count != 0;
        }

        /// <summary>
        /// Replaces any existing permit with the same id rather than merging.
        /// </summary>
        public void AddPermitData(int id, string date)
        {
            PBPermitData data = new PBPermitData()
            {
                id = id,
                date = date
            };

            if (_permitDataDic.ContainsKey(id))
            {
                _permitDataDic[id] = data;
            }
            else
            {
                _permitDataDic.Add(id, data);
            }
        }

        public PBPermitData GetPermitData(int id)
        {
            if (_permitDataDic.TryGetValue(id, out var data))
            {
                return data;
            }

            return null;
        }

        public List<PBPermitData> GetPermitDatas()
        {
            // Returns a new list, but the permit objects inside are the stored ones.
            return _permitDataDic.Values.ToList();
        }

        public void AddNewRoadData(int id, string name)
        {
            PBRoadData roadData = new PBRoadData();

            // An existing road keeps its object and is renamed after an error is logged.
            if (!_roadDataDic.TryGetValue(id, out roadData))
            {
                roadData = new PBRoadData();
                _roadDataDic.Add(id, roadData);
            }
            else
            {
                Debug.LogError($"id{id} road is already here");
            }

            roadData.roadId = id;
            roadData.roadName = name;
        }

        public string GetRoadName(int id)
        {
            if (_roadDataDic.TryGetValue(id, out var roadData))
            {
                return roadData.roadName;
            }

            return null;
        }

        /// <summary>
        /// True only when no stored road has exactly this name; the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool JudgeAvailableName(string name)
        {
            foreach (var item in _roadDataDic.Values)
            {
                if (item.roadName == name)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
