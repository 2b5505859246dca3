/*
 * Wraps a list of Transforms as a serializable shared variable. The implicit conversion stores the
 * given list reference in a new instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[System.Serializable]
	public class SharedTransformList : SharedVariable<List<Transform> >
	{
		public static implicit operator SharedTransformList(List<Transform> value) { return new SharedTransformList { mValue = value }; }
	}
}
