/*
 * Per-type static instance created on first use, with empty virtual lifecycle hooks for subclasses
 * to override.
 */
using UnityEngine;

namespace IxneLix.Match3
{
	public class LogicSingleton<T> where T : class, new()
	{		
		private static T s_Instance;

		/// <summary>
		/// Creates the instance with new T() on the first call; after ReleaseInstance, the next
		/// call creates a new one.
		/// </summary>
		public static T GetInstance()
		{
			if (LogicSingleton<T>.s_Instance == null)
				LogicSingleton<T>.s_Instance = new T();
			return LogicSingleton<T>.s_Instance;
		}
		
		/// <summary>
		/// Only drops the reference; it does not call ReleaseLogic.
		/// </summary>
		public static void ReleaseInstance()
		{
			if (LogicSingleton<T>.s_Instance == null)
				return;
			LogicSingleton<T>.s_Instance = null;
		}
		
		public virtual void InitLogic()
		{
		}
		
		public virtual void UpdateLogic()
		{
		}
		
		public virtual void ReleaseLogic()
		{
		}
	}
}
