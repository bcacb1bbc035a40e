/*
 * Helpers for epoch milliseconds and for working on a GameObject's hierarchy: clearing children,
 * toggling them, collecting components of direct children and setting layers recursively.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
	public static double MsSince1970(this DateTime value)
	{
		return (value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
	}

	public static DateTime MsToDateTime(this double ms)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(ms);
	}
	
	
	public static Transform ClearChildren(this Transform transform)
	{
		// Children are gathered first so that the destroy loop does not change the hierarchy being
		// enumerated. Destroy takes effect at the end of the frame, so childCount still includes
		// them until then.
		var list = new List<GameObject>();
		foreach (Transform child in transform)
		{
			list.Add(child.gameObject);
		}

		foreach (GameObject child in list)
		{
			GameObject.Destroy(child);
		}

		return transform;
	}
	
	public static Transform SetActiveChildren(this Transform transform, bool stateActive)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(stateActive);
		}

		return transform;
	}

	public static List<T> GetComponentsLevel1<T>(this GameObject gameObject)
	{
		var list = new List<T>();
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			var child = gameObject.transform.GetChild(i);
			T component = child.GetComponent<T>();
			// The Equals(null) test also drops Unity objects that compare equal to null even
			// though the reference itself is not null.
			if (component != null && !component.Equals(null))
			{
				list.Add(component);
			}
		}
		return list;
	}
	
	public static void ChangeLayerIncludeChildren(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		
		// GetComponentsInChildren includes the object itself and, by default, skips inactive
		// descendants, so their layer stays unchanged.
		var transforms = gameObject.GetComponentsInChildren<Transform>();
		foreach (var child in transforms)
		{
			child.gameObject.layer = layer;
		}
	}
}
