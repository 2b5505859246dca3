/*
 * Computes a straight-line distance between two grid positions, scaling each cell step by
 * Match3Config.FallingStraightLen and passing the sum of squares to Util.SqrtInt.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
	public class Distance
	{
		public static uint Between(Position pos0, Position pos1)
		{
			int a = (pos1.X - pos0.X) * Match3Config.FallingStraightLen;
			int b = (pos1.Y - pos0.Y) * Match3Config.FallingStraightLen;
			return Util.SqrtInt((uint)(a * a + b * b));
		}
	}
}
