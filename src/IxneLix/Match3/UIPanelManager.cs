/*
 * Logic singleton that forwards panel requests. Preloading calls the resource manager's ShowPanel
 * with 1. Showing stores an optional data object for GetLastParam and asks the Lua bridge to start
 * the named UI. It also builds trigger events for task logic and forwards client events.
 * HideUIPanel has an empty body.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxneLix.Match3
{
	public class UIPanelManager : LogicSingleton<UIPanelManager>
	{
		private object m_DataParam;

		public object GetLastParam()
		{
			return m_DataParam;
		}

		public void PreLoadUIPanel(string panelName)
		{
			AppFacade.Instance.PanelResManager.ShowPanel(panelName, 1);
		}

		/// <summary>
		/// 展示UIPanel
		/// </summary>
		/// <param name="panelName">界面名称</param>
		/// <param name="data">预留参数</param>
		public void ShowUIPanel(string panelName, object data = null)
		{
			// Overwritten on every show, so a later call without data resets it to null.
			m_DataParam = data;

			SingletonBase<CsToLuaManager>.GetInstance().SetStartLuaUI(panelName);
		}

		/// <summary>
		/// 隐藏UIPanel
		/// </summary>
		/// <param name="panelName">界面名称</param>
		public void HideUIPanel(string panelName)
		{

		}

		public void PushTriggerEvent(ETriggerEvent code, int relateId = 0, int amount = 1)
		{
			PBEventTrigger trigger = new PBEventTrigger()
			{
				event_code = code,
				amount = amount,
				relate_id = relateId
			};
			
			LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.DispatchTriggerEvent(trigger);
		}
		
		public static void PushClientEvent(NetManagertoLua.GameEventID eventId, bool directly, params object[] param)
		{
			// Always pushed with a zero delay.
			IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(eventId,directly,0f,param);
		} 
	}
}
