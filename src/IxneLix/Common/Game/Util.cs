/*
 * Holds a static integer square-root helper.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game
{
	public class Util : MonoBehaviour
	{
		
		/// <summary>
		/// Returns the floored square root, two input bits per pass: SqrtInt(10) is 3.
		/// </summary>
		public static uint SqrtInt( uint val)
		{
			uint num = 0U;
			uint num2 = 0U;

			uint num4;
			for (int i = 0; i < 16; i++)
			{
				num2 = num2 << 1;
				num = num << 2;
				num |= val >> 30;
				val = val << 2;
				num4 = (num2 << 1) + 1U;
				if (num4 <= num)
				{
					num -= num4;
					num2 += 1U;
				}
			}
			return num2;
		}
	}
}
