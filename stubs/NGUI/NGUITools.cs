// Stand-in for NGUI, the UI plug-in: NGUITools, its helpers for making and destroying UI objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty GameObject under parent.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(new GameObject(), parent);
	}

	/// <summary>A copy of prefab (Instantiate) under parent, at the parent's origin with no rotation and scale 1.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach((GameObject)Object.Instantiate(prefab), parent);
	}

	static GameObject Attach(GameObject go, GameObject parent)
	{
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Takes a GameObject out of its parent at once, and destroys it at the end of the frame.</summary>
	public static void Destroy(Object obj)
	{
		if (obj is GameObject go)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		Object.DestroyImmediate(obj);
	}
}
