/*
 * Wraps a Transform as a serializable shared variable that converts implicitly from a plain
 * Transform.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[System.Serializable]
	public class SharedTransform : SharedVariable<Transform>
	{
		public static implicit operator SharedTransform(Transform value) { return new SharedTransform { mValue = value }; }
	}
}
