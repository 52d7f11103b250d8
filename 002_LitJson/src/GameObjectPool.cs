/*
 * Keeps reusable clones of one prefab under a child GameObject of PoolsManager.instance. Create
 * builds the pool object, fills its fields and registers it with the manager, and Unity's Start
 * then pre-populates initCapacity clones. Spawn pops a deactivated clone off the available stack
 * or instantiates a new one. Unspawn deactivates a clone this pool made and pushes it back. The
 * all list records every clone made and is what Unspawn checks membership against.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour
{
	#region Callback
	public delegate void InstantiatedCallBack(GameObject prefab, GameObject clonedObject);
	#endregion
	
	#region Members
	public GameObject prefab;
	
	public Stack<GameObject> available;
	public List<GameObject> all;
	
	public int initCapacity;
	public bool shouldSetActiveRecursively;
	
	public InstantiatedCallBack instantiatedCallBack = null;
	#endregion

	#region Factory
	public static GameObjectPool Create(GameObject prefab, int initCapacity, bool shouldSetActiveRecursively, InstantiatedCallBack instantiatedCallBack = null)
	{
		// Returns null without creating anything when no PoolsManager exists, so callers must
		// check the result.
		if (PoolsManager.instance == null) 
		{
			return null;
		}
		GameObject poolGO = new GameObject(prefab.name+"Pool");
		poolGO.transform.parent = PoolsManager.instance.transform;
		
		GameObjectPool pool = poolGO.AddComponent<GameObjectPool>();
		pool.prefab = prefab;
		pool.shouldSetActiveRecursively = shouldSetActiveRecursively;
		pool.instantiatedCallBack = instantiatedCallBack;
		
		pool.initCapacity = initCapacity;
		// A capacity of zero or less gives default-sized collections, and Start then makes no
		// clones.
		if (initCapacity > 0)
		{
			pool.available = new Stack<GameObject>(initCapacity);
			pool.all = new List<GameObject>(initCapacity);
		}
		else
		{
			pool.available = new Stack<GameObject>();
			pool.all = new List<GameObject>();
		}
		
		PoolsManager.instance.Add(pool);

		return pool;
	}
	#endregion
	
	#region Init/Clear
	public void Start()
	{
		//init pool
		PrePopulate(initCapacity);
	}
	#endregion
	
	#region Pooling
	private GameObject CreateNewObject()
	{
		GameObject newObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		newObj.transform.parent = transform;
		all.Add(newObj);
		
		if (instantiatedCallBack != null)
		{
			instantiatedCallBack(prefab, newObj);
		}
		
		return newObj;
	}
	
	public GameObject Spawn()
	{
		GameObject obj = null;
		
		if (available.Count == 0)
		{
			//create new object when we don't have spare ones
			obj = CreateNewObject();
		}
		else
		{
			//get available entry
			do
			{
				// Entries that compare equal to null (destroyed clones) are dropped, and popping
				// continues until a live one is found or the stack empties.
				obj = available.Pop();
				if (obj != null)
				{
					SetActive(obj, true);
				}
			} while (obj == null && available.Count > 0);
		}
		
		// Covers the case where every stacked entry was null.
		if (obj == null)
		{
			obj = CreateNewObject();
		}
		
		return obj;
	}
	
	public bool Unspawn(GameObject obj)
	{		
		if (obj == null)
		{
			return false;
		}
		// Only clones made by this pool are accepted. Both Contains checks scan linearly.
		if (!all.Contains(obj))
		{
			return false;
		}

		// A second unspawn of the same clone returns false instead of pushing it twice.
		if (!available.Contains(obj))
		{
			available.Push(obj);
			
			SetActive(obj, false);
			
			obj.transform.parent = transform;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// prepares a number of ready to use clones
	/// </summary>
	public void PrePopulate(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject obj = CreateNewObject();
			// New clones start active, so unspawning deactivates them and stacks them.
			Unspawn(obj);
		}
	}
	
	/// <summary>
	/// unspawns all active clones
	/// </summary>
	public void UnspawnAll()
	{
		foreach (GameObject entry in all)
		{
			if (entry != null && entry.active)
			{
				Unspawn(entry);
			}
		}
	}
	#endregion
	
	#region Utils
	public void Clear()
	{
		// Forgets the clones without destroying them, and they stay children of the pool object.
		all.Clear();
		available.Clear();
	}
	
	private void SetActive(GameObject obj, bool val)
	{		
		if (obj == null)
		{
			return;
		}
		
		if (shouldSetActiveRecursively)
		{
			obj.SetActiveRecursively(val);
		}
		else
		{
			obj.active = val;
		}
	}
	#endregion
}
