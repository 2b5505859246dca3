/*
 * Tracks completed action ids, per-character records and the bit flags of the player profile.
 * OnLoadData copies the profile lists into a set and a dictionary, and OnSaveData writes them
 * back. Flag methods read and write m_PlayerData.flag directly, so they take effect in the profile
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Match3
{
	/// <summary>
	/// 玩家角色管理模块
	/// </summary>
	public class PlayerCharacterLogic : PlayerLogicBase
	{
		private HashSet<int> _actionIdData = new HashSet<int>();
		private Dictionary<int, PBCharacterData> _characterData = new Dictionary<int, PBCharacterData>();

		public PlayerCharacterLogic() : base()
		{

		}

		override protected void OnLoadData()
		{
			for (int i = 0; i < m_PlayerData.completed_actions.Count; i++)
			{
				// HashSet.Add ignores repeated action ids, unlike the dictionary Add below, which
				// throws on a repeated character_id.
				_actionIdData.Add(m_PlayerData.completed_actions[i]);
			}

			for (int i = 0; i < m_PlayerData.character_datas.Count; i ++)
			{
				_characterData.Add(m_PlayerData.character_datas[i].character_id, m_PlayerData.character_datas[i]);
			}
		}

		override protected void RegisterMessages()
		{

		}

		override protected void OnSaveData()
		{
			m_PlayerData.completed_actions.Clear();
			// Both lists are cleared and refilled from the in-memory collections, so their order
			// follows enumeration order.
			foreach (var acitonId in _actionIdData)
			{
				m_PlayerData.completed_actions.Add(acitonId);
			}

			m_PlayerData.character_datas.Clear();
			foreach (var characterData in _characterData)
			{
				m_PlayerData.character_datas.Add(characterData.Value);
			}
		}

		public bool HasFlag(EPlayerFlag flag)
		{
			// Example: with flag = 0b0110, a flag value of 0b0100 is present and 0b0001 is not.
			return (m_PlayerData.flag & (int)flag) != 0;
		}

		public void SetFlag(EPlayerFlag flag)
		{
			m_PlayerData.flag |= (int)flag;
		}

		public void RemoveFlag(EPlayerFlag flag)
		{
			// Clears only the given bits and leaves the others unchanged.
			m_PlayerData.flag &= ~((int)flag);
		}

		public void AddActionIdData(int actionId)
		{
			if (!_actionIdData.Contains(actionId))
			{
				_actionIdData.Add(actionId);
			}
		}

		public bool HasActionIdData(int actionId)
		{
			return (_actionIdData.Contains(actionId));
		}

		public void AddCharacterData(int characterId)
		{
			if (_characterData.ContainsKey(characterId))
			{
				return;
			}

			PBCharacterData nData = new PBCharacterData();
			nData.character_id = characterId;
			_characterData.Add(characterId, nData);
		}

		public void AddCharacterPivotalData(int characterId , int pivotalId)
		{
			PBCharacterData characterData;
			if(_characterData.TryGetValue(characterId , out characterData))
			{
				// The pivotal id must exist in the config sheet. Repeated calls are not checked
				// and add repeated entries. An unknown character is ignored.
				PBPivotal pivotal = AppFacade.Instance.gameConfigManager.GetISheetById<PBPivotal>(pivotalId);
				if (pivotal != null)
				{
					PBCharacterPivotalData cPivotal = new PBCharacterPivotalData();
					cPivotal.pivotal_id = pivotalId;
					characterData.pivotal_datas.Add(cPivotal);
				}
				else
				{
					Debug.LogError(pivotalId + "未找到");
				}
			}
		}

		public void RemoveCharacterData(int characterId)
		{
			if (_characterData.ContainsKey(characterId))
			{
				_characterData.Remove(characterId);
			}
		}

	
		public bool HasCharacterData(int characterId)
		{
			return (_characterData.ContainsKey(characterId));
		}

		public PBCharacterData GetCharacterData(int characterId)
		{
			PBCharacterData pbCharacterData;
			if (_characterData.TryGetValue(characterId, out pbCharacterData))
			{
				return pbCharacterData;
			}
			return null;
		}

		public List<PBCharacterData> GetCharacterDatas()
		{
			// Returns a new list each call, but the records in it are the live objects.
			return _characterData.Values.ToList();
		}
	}
}
