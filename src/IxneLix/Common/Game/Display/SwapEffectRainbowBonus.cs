/*
 * Animates a rainbow-with-bonus swap as a plain exchange. Every chip of the first cell is queued
 * to move to the second cell's position, and every chip of the second cell to the first cell's
 * position, both over the full dueFrame frames.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IxneLix.Common.Game.Display
{
	public class SwapEffectRainbowBonus : SwapEffect
	{
		const float _distFactor  = 0.85f;
		const float _scaleFactor = 1.3f;

		public override void DoSwap (ICell cell0, ICellChip[] chips0, ICell cell1, ICellChip[] chips1, int beginFrame, int dueFrame)
		{
			var controller = SingletonDestroyOnLoad<LevelDisplayController>.Inst;

			var vBegin = controller.GetPos (cell0);
			var vEnd = controller.GetPos (cell1);
			
			for(int i =0, iLen = chips0.Length; i<iLen; i++)
			{
				var dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips0[i]);
				var queue = dc.AccquireActionQueue(true, false);

				queue.PushMove(dueFrame, vEnd);
			}

			for(int i =0, iLen = chips1.Length; i<iLen; i++)
			{
				var dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips1[i]);
				var queue = dc.AccquireActionQueue(true, false);

				queue.PushMove(dueFrame, vBegin);
			}
		}
	}
}
