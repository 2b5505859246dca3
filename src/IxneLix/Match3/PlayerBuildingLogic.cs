/*
 * Keeps one record per building, keyed by building id. OnLoadData copies the profile list into the
 * dictionary and OnSaveData rebuilds the list from it. Changes to a record's fields reach the
 * profile's objects at once, but added or removed buildings reach the profile list only at the
 * next save. Lookups for an unknown id return defaults: null, appearance 0, BS_New, or locked.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Match3
{
	/// <summary>
	/// 玩家建筑管理模块
	/// </summary>
	public class PlayerBuildingLogic : PlayerLogicBase
	{
		private Dictionary<int, PBBuildingData> _buildingData = new Dictionary<int, PBBuildingData>();

		public PlayerBuildingLogic() : base()
		{
            
		}
        
		override protected void OnLoadData()
		{
			for (int i = 0; i < m_PlayerData.building_datas.Count; i++)
			{
				// Dictionary.Add throws if the saved list repeats a building_id, or if this runs
				// again without the dictionary being emptied.
				_buildingData.Add(m_PlayerData.building_datas[i].building_id, m_PlayerData.building_datas[i]);
			}
		}
        
		override protected void RegisterMessages()
		{

		}

		override protected void OnSaveData()
		{
			// The list is cleared and refilled, so it ends up in the dictionary's enumeration
			// order.
			m_PlayerData.building_datas.Clear();
			foreach (var data in _buildingData)
			{
				m_PlayerData.building_datas.Add(data.Value);
			}
		}

		public void AddBuildingData(int buildingId, int buildTime)
		{
			// An existing building is kept as it is; its build time is not overwritten.
			if (_buildingData.ContainsKey(buildingId))
			{
				return;
			}

			PBBuildingData nBuilding = new PBBuildingData();
			nBuilding.building_id = buildingId;
			nBuilding.building_time = buildTime;
			// A new building starts on appearance 0 with no unlocked appearances recorded.
			nBuilding.cur_appearance_id = 0;
			_buildingData.Add(buildingId , nBuilding);
		}

		public void RemoveBuildingData(int buildingId)
		{
			if (_buildingData.ContainsKey(buildingId))
			{
				_buildingData.Remove(buildingId);
			}
		}

		public PBBuildingData GetBuildingData(int buildingId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				return pbBuildingData;
			}
			return null;
		}

		public int GetBuildingAppearenceId(int buildingId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				return pbBuildingData.cur_appearance_id;
			}

			return 0;
		}

		public EBuildingState GetBuildingState(int buildingId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				return pbBuildingData.building_state;
			}

			// A building with no record reports BS_New, the same as a brand-new one.
			return EBuildingState.BS_New;
		}

		public void SetBuildingState(int buildingId, EBuildingState state)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				// An unknown id is ignored, so the building must be added first.
				pbBuildingData.building_state = state;
			}
		}

		public void SelectBuildingAppearanceId(int buildingId, int appearanceId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				// Selecting an appearance also unlocks it. The current id is set before the
				// search, so choosing an appearance that is already unlocked just switches to it.
				pbBuildingData.cur_appearance_id = appearanceId;
				for(int i = 0; i < pbBuildingData.unlock_appearance_ids.Count; i ++)
				{
					if (appearanceId == pbBuildingData.unlock_appearance_ids[i])
					{
						return;
					}
				}
				pbBuildingData.unlock_appearance_ids.Add(appearanceId);
			}
		}

		public bool IsLockBuildingAppearanceId(int buildingId, int appearanceId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				for (int i = 0; i < pbBuildingData.unlock_appearance_ids.Count; i++)
				{
					if (appearanceId == pbBuildingData.unlock_appearance_ids[i])
					{
						return false;
					}
				}
			}
			// Also true for an unknown building, so every appearance of a building without a
			// record counts as locked.
			return true;
		}

		public void UnLockBuildingAppearanceId(int buildingId, int appearanceId)
		{
			PBBuildingData pbBuildingData;
			if (_buildingData.TryGetValue(buildingId, out pbBuildingData))
			{
				for (int i = 0; i < pbBuildingData.unlock_appearance_ids.Count; i++)
				{
					if (appearanceId == pbBuildingData.unlock_appearance_ids[i])
					{
						return;
					}
				}
				// Same as SelectBuildingAppearanceId except the current appearance is left
				// unchanged; an id is never stored twice.
				pbBuildingData.unlock_appearance_ids.Add(appearanceId);
			}
		}
	}
}
