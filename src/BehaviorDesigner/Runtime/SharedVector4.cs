/*
 * Wraps a Vector4 as a serializable shared variable that converts implicitly from a plain Vector4.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[System.Serializable]
	public class SharedVector4 : SharedVariable<Vector4>
	{
		public static implicit operator SharedVector4(Vector4 value) { return new SharedVector4 { mValue = value }; }
	}
}
