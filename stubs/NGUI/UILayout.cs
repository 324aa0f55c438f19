// Part of the NGUI replacement (nothing is drawn; widgets hold their values): grids, tables, scroll views, drag and drop, NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow = false;

	/// <summary>The active children of this object, in order.</summary>
	public List<Transform> GetChildList() { return NGUITools.ActiveChildren(transform); }

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>Nothing is laid out; clears repositionNow.</summary>
	public void Reposition() { repositionNow = false; }

	void Update() { if (repositionNow) Reposition(); }
}

public class UITable : MonoBehaviour
{
	public bool repositionNow = false;
	public int columns = 0;

	/// <summary>The active children of this object, in order.</summary>
	public List<Transform> GetChildList() { return NGUITools.ActiveChildren(transform); }

	/// <summary>Nothing is laid out; clears repositionNow.</summary>
	public void Reposition() { repositionNow = false; }

	void Update() { if (repositionNow) Reposition(); }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIDragDropItem : MonoBehaviour
{
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}

public static class NGUITools
{
	/// <summary>A copy of prefab (or a new empty object) put under parent, at its origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	internal static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child != null && child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}
}
