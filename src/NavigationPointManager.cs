/*
 * Singleton registry mapping navigation ids to Transforms. Registering a point deactivates its
 * GameObject, and lookups of unknown ids return null.
 */
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

public class NavigationPointManager : MonoBehaviourSingle<NavigationPointManager>
{
	private Dictionary<int, Transform> _navPoints = new Dictionary<int, Transform>();
	
	public void Add(int navId, Transform navPoint)
	{
		// A repeated id replaces the earlier Transform instead of making Dictionary.Add throw.
		if (_navPoints.ContainsKey(navId))
		{
			_navPoints.Remove(navId);
		}
		navPoint.gameObject.SetActive(false);
		_navPoints.Add(navId,navPoint);
	}

	public void Remove(int navId)
	{
		if (_navPoints.ContainsKey(navId))
		{
			_navPoints.Remove(navId);
		}
	}

	public Transform GetNavPoint(int navId)
	{
		if (_navPoints.TryGetValue(navId, out var navPoint))
		{
			return navPoint;
		}
		return null;
	}

	public void Clear()
	{
		_navPoints.Clear();
	}
}
