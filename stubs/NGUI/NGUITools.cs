/*
 * Stands in for NGUI's NGUITools: helpers that act on the engine's objects (activating, finding,
 * adding children and sprites, layers, destroying) plus NGUI's sound volume, random numbers and
 * colour parsing.
 */
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Volume of NGUI's UI sounds, kept in the player preferences under "Sound".
	/// </summary>
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	/// <summary>
	/// A random integer from min to max, both included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// The object's path in the hierarchy, in quotes ("Root/Parent/Object").
	/// </summary>
	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;

		for (Transform t = obj.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return "\"" + path + "\"";
	}

	/// <summary>
	/// Reads a colour written as six hex digits (rrggbb) starting at offset.
	/// </summary>
	public static Color ParseColor(string text, int offset)
	{
		int r = System.Convert.ToInt32(text.Substring(offset, 2), 16);
		int g = System.Convert.ToInt32(text.Substring(offset + 2, 2), 16);
		int b = System.Convert.ToInt32(text.Substring(offset + 4, 2), 16);
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	/// <summary>
	/// Every loaded component of type T.
	/// </summary>
	public static T[] FindActive<T>() where T : Component
	{
		Object[] found = Object.FindObjectsOfType(typeof(T));
		T[] result = new T[found.Length];

		for (int i = 0; i < found.Length; ++i)
		{
			result[i] = (T)found[i];
		}
		return result;
	}

	/// <summary>
	/// The first component of type T on go or on one of its parents.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();

			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// Instantiates prefab as a child of parent, at the parent's origin, unrotated and unscaled,
	/// on the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;

		if (go != null && parent != null)
		{
			Attach(go, parent);
		}
		return go;
	}

	/// <summary>
	/// Adds a sprite of the atlas on a new child of go, in front of go's other widgets.
	/// </summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = 0;

		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			depth = Mathf.Max(depth, w.depth + 1);
		}
		GameObject child = new GameObject("UISprite");
		Attach(child, go);
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static void Attach(GameObject child, GameObject parent)
	{
		Transform t = child.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		child.layer = parent.layer;
	}

	/// <summary>
	/// Puts go and everything below it on the layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;

		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform)
		{
			SetActive(child.gameObject, state);
		}
	}

	/// <summary>
	/// Destroys the object at the end of the frame; a GameObject leaves its parent at once.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;

		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}
}
