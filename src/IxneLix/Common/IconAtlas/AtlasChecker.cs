/*
 * Keeps a list of registered atlases and, on every Unity frame, calls OnUpdate on each one. Any
 * exception is logged, so one failing atlas does not stop the others from being checked.
 * Registration is ignored outside play mode.
 */
using IxneLix.Common.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.IconAtlas
{
	/// <summary>
	/// 各种图集检测、更新器
	/// </summary>
	class AtlasChecker : MonoBehaviourSingle<AtlasChecker>
	{
		//----------------------------------------------------------
		//public methods
		public void Register(RenderTextureAtlas atlas)
		{
			if (!Application.isPlaying || atlas == null)
				return;

			// List.Add does not check for duplicates, so an atlas registered twice is updated
			// twice per frame, and Unregister removes only one entry.
			m_RenderTextureAtlasList.Add(atlas);
		}

		/// <summary>
		/// 注销“图集”
		/// </summary>
		/// <param name="atlas">图集</param>
		public void Unregister(RenderTextureAtlas atlas)
		{
			if (atlas == null)
				return;
			m_RenderTextureAtlasList.Remove(atlas);
		}

		//----------------------------------------------------------
		//unity methods
		void Update()
		{
			for (int i = 0, size = m_RenderTextureAtlasList.Count; i < size; ++i)
			{
				RenderTextureAtlas atlas = m_RenderTextureAtlasList[i];
				if (atlas == null)
					continue;
				try
				{
					atlas.OnUpdate();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		//----------------------------------------------------------
		//fields
		private List<RenderTextureAtlas> m_RenderTextureAtlasList = new List<RenderTextureAtlas>();
	}
}
