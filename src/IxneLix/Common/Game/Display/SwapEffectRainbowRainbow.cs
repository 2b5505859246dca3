/*
 * Declares a SwapEffect subclass that adds no members, so all of its behaviour is inherited.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IxneLix.Common.Game.Display
{
	public class SwapEffectRainbowRainbow : SwapEffect
	{
	}
}
