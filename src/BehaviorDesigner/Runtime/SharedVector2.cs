/*
 * Wraps a Vector2 as a serializable shared variable that converts implicitly from a plain Vector2.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[System.Serializable]
	public class SharedVector2 : SharedVariable<Vector2>
	{
		public static implicit operator SharedVector2(Vector2 value) { return new SharedVector2 { mValue = value }; }
	}
}
