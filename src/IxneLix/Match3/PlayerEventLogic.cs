/*
 * Queries and removes events in the profile's evt_datas list. Events are matched by type, and
 * optionally by int_param1 and by int_param2. Every method works on the profile list itself, so
 * the load and save hooks have nothing to do. Each family has three overloads that narrow the
 * match: Has reports any match, RemovePlayerFirstEventByType removes the earliest,
 * RemovePlayerEventByType removes all, GetPlayerFirstEventByType returns the earliest and can
 * remove it, and GetPlayerEventByType returns every match.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Match3
{
	/// <summary>
	/// 玩家事件管理模块
	/// </summary>
	public class PlayerEventLogic : PlayerLogicBase
	{
		public PlayerEventLogic() : base()
		{

		}

		override protected void OnLoadData()
		{

		}

		override protected void RegisterMessages()
		{

		}

		override protected void OnSaveData()
		{

		}

        public void AddPlayerEvent(PBPlayerEventData data)
        {
            // Appended without checking for duplicates, so identical events can pile up and count
            // separately.
            m_PlayerData.evt_datas.Add(data);
        }

		public bool HasPlayerEventType(EPlayerEventType evtType)
		{
			for(int i = 0 ; i < m_PlayerData.evt_datas.Count; i ++)
			{
				if(m_PlayerData.evt_datas[i].evt_type == evtType)
				{
					return true;
				}
			}

			return false;
		}

		public bool HasPlayerEventType(EPlayerEventType evtType , int refVal1)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
				// int_param1 must match as well as the type.
				if (m_PlayerData.evt_datas[i].evt_type == evtType && m_PlayerData.evt_datas[i].int_param1 == refVal1)
				{
					return true;
				}
			}

			return false;
		}

		public bool HasPlayerEventType(EPlayerEventType evtType, int refVal1 , int refVal2)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType 
					&& m_PlayerData.evt_datas[i].int_param1 == refVal1 
					&& m_PlayerData.evt_datas[i].int_param2 == refVal2)
				{
					return true;
				}
			}

			return false;
		}



		public void RemovePlayerFirstEventByType(EPlayerEventType evtType)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType)
				{
					// Only the earliest match in list order is removed; returning at once keeps
					// the index shift from RemoveAt from mattering.
					m_PlayerData.evt_datas.RemoveAt(i);
					return;
				}
			}
		}

		public void RemovePlayerFirstEventByType(EPlayerEventType evtType , int refVal1)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType && m_PlayerData.evt_datas[i].int_param1 == refVal1)
				{
					m_PlayerData.evt_datas.RemoveAt(i);
					return;
				}
			}
		}

		public void RemovePlayerFirstEventByType(EPlayerEventType evtType, int refVal1 , int refVal2)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType 
					&& m_PlayerData.evt_datas[i].int_param1 == refVal1 
					&& m_PlayerData.evt_datas[i].int_param2 == refVal2)
				{
					m_PlayerData.evt_datas.RemoveAt(i);
					return;
				}
			}
		}



		public void RemovePlayerEventByType(EPlayerEventType evtType)
		{
			int i = 0;
			// The index moves on only when nothing was removed, because RemoveAt shifts the next
			// element into slot i. Example: for [A, A, B] when removing A, i stays 0 twice,
			// leaving [B], then stops at 1.
			while(i < m_PlayerData.evt_datas.Count)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType)
				{
					m_PlayerData.evt_datas.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}




		public void RemovePlayerEventByType(EPlayerEventType evtType, int refVal1)
		{
			int i = 0;
			while (i < m_PlayerData.evt_datas.Count)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType && m_PlayerData.evt_datas[i].int_param1 == refVal1)
				{
					m_PlayerData.evt_datas.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}

		public void RemovePlayerEventByType(EPlayerEventType evtType, int refVal1 , int refVal2)
		{

			// Same loop as the other overloads, with both int_param1 and int_param2 also required
			// to match.
			int i = 0;
			while (i < m_PlayerData.evt_datas.Count)
			{
				if (m_PlayerData.evt_datas[i].evt_type == evtType 
					&& m_PlayerData.evt_datas[i].int_param1 == refVal1 
					&& m_PlayerData.evt_datas[i].int_param2 == refVal2)
				{
					m_PlayerData.evt_datas.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}

		public PBPlayerEventData GetPlayerFirstEventByType(EPlayerEventType evtType, bool remove = false)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                if (evt.evt_type == evtType)
				{
					// The event is returned even when it is removed, so the caller keeps the
					// object after it leaves the list.
					if(remove)
					{
						m_PlayerData.evt_datas.RemoveAt(i);
					}
					return evt;
				}
			}

			return null;
		}

		public PBPlayerEventData GetPlayerFirstEventByType(EPlayerEventType evtType, int refVal1, bool remove = false)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                // Same as the one-argument overload, with int_param1 also required to match.
                if (evt.evt_type == evtType && evt.int_param1 == refVal1)
				{
					if (remove)
					{
						m_PlayerData.evt_datas.RemoveAt(i);
					}
					return evt;
				}
			}

			return null;
		}

		public PBPlayerEventData GetPlayerFirstEventByType(EPlayerEventType evtType, int refVal1, int refVal2, bool remove = false)
		{
			for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                if (evt.evt_type == evtType 
					&& evt.int_param1 == refVal1 
					&& evt.int_param2 == refVal2)
				{
					if (remove)
					{
						m_PlayerData.evt_datas.RemoveAt(i);
					}
                    return evt;
                }
			}

			return null;
		}

		public PBPlayerEventData[] GetPlayerEventByType(EPlayerEventType evtType)
		{
            // The array is new on each call and is empty when nothing matches, but its elements
            // are the live events.
            List<PBPlayerEventData> stackData = new List<PBPlayerEventData>();
            for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                if (evt.evt_type == evtType)
				{
					stackData.Add(evt);
				}
			}

            return stackData.ToArray();
		}

		public PBPlayerEventData[] GetPlayerEventByType(EPlayerEventType evtType, int refVal1)
		{

            List<PBPlayerEventData> stackData = new List<PBPlayerEventData>();
            for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                if (evt.evt_type == evtType && evt.int_param1 == refVal1)
				{
					stackData.Add(evt);
				}
			}

            return stackData.ToArray();
		}

		public PBPlayerEventData[] GetPlayerEventByType(EPlayerEventType evtType, int refVal1, int refVal2)
		{
            List<PBPlayerEventData> stackData = new List<PBPlayerEventData>();
            for (int i = 0; i < m_PlayerData.evt_datas.Count; i++)
			{
                PBPlayerEventData evt = m_PlayerData.evt_datas[i];
                if (evt.evt_type == evtType
					&& evt.int_param1 == refVal1
					&& evt.int_param2 == refVal2)
				{
					stackData.Add(evt);
				}
			}

			return stackData.ToArray();
		}
	}
}
