/*
 * Animates a swap involving a kite. The first cell's chips glide straight to the second cell over
 * dueFrame frames. The second cell's chips first move to a point 85% of the way from the first
 * cell to the second, then finish at the second cell, so both groups end on the same spot within
 * the same frame budget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IxneLix.Common.Game.Display
{
	public class SwapEffectKiteBonus : SwapEffect
	{
		const float _distFactor  = 0.85f;
		const float _scaleFactor = 1.3f;
		
		public override void DoSwap (ICell cell0, ICellChip[] chips0, ICell cell1, ICellChip[] chips1, int beginFrame, int dueFrame)
		{
			var controller = SingletonDestroyOnLoad<LevelDisplayController>.Inst;

			var vBegin = controller.GetPos (cell0);
			var vEnd = controller.GetPos (cell1);
			var vMid = Vector3.Lerp(vBegin, vEnd, _distFactor);

			List<DisplayChip> dcs0 = new List<DisplayChip>(chips0.Length);
			for(int i =0, iLen = chips0.Length; i<iLen; i++)
			{
				var dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips0[i]);
				var queue = dc.AccquireActionQueue(true, false);

				queue.PushMove(dueFrame, vEnd);
				dcs0.Add(dc);
			}

			// Splits the frame budget with the same 0.85 factor, e.g. dueFrame 20 gives midFrame
			// 17 for the first leg and 3 frames for the second.
			int midFrame = Mathf.FloorToInt(_distFactor * dueFrame);

			List<DisplayChip> dcs1 = new List<DisplayChip>(chips1.Length);
			for(int i =0, iLen = chips1.Length; i<iLen; i++)
			{
				var dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips1[i]);
				var queue = dc.AccquireActionQueue(true, false);

				queue.PushMove(midFrame, vMid);
				queue.PushMove(dueFrame - midFrame, vEnd);					
				dcs1.Add(dc);
			}

			ActionController.PushActionRunInUpdate(dueFrame, (pastTime, dueTime)=>{
				
				var factor = Mathf.Min(pastTime / dueTime, 1.0f);
					var scale = Mathf.Lerp(1.0f, _scaleFactor, factor);
			});
		}
	}
}
