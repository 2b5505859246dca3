/*
 * Wraps a Rect as a serializable shared variable that converts implicitly from a plain Rect.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[System.Serializable]
	public class SharedRect : SharedVariable<Rect>
	{
		public static implicit operator SharedRect(Rect value) { return new SharedRect { mValue = value }; }
	}
}
