/*
 * Keeps a registry of GameObject pools so that they can be cleared and destroyed together.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolsManager : MonoBehaviour 
{
	public static PoolsManager instance;
	private List<GameObjectPool> pools = new List<GameObjectPool>();

	/// <summary>
	/// The constructor sets the static instance, so the most recently constructed manager is the
	/// one reachable through it.
	/// </summary>
	public PoolsManager()
	{
		instance = this;
	}
	
	public void Add(GameObjectPool pool)
	{
		if (!pools.Contains(pool))
		{
			pools.Add(pool);
		}
	}
	
	/// <summary>
	/// Clears the pool, unregisters it and destroys its GameObject at once; a null pool is ignored.
	/// </summary>
	public void Remove(GameObjectPool pool)
	{
		if (pool == null)
		{
			return;
		}
		
		pool.Clear();
		pools.Remove(pool);	
		DestroyImmediate(pool.gameObject);	
	}
	
	public void Clear()
	{
		// Iterates over a copy because Remove changes pools during the loop.
		foreach (GameObjectPool pool in new List<GameObjectPool>(pools))
		{
			Remove(pool);
		}
	}
}
