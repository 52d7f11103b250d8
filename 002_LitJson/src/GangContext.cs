/*
 * Holds one gang record, created on the first read of Instance and shared thereafter; members
 * stays null until a caller assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GangContext {
	
	private static GangContext instance;
	
	public long id;
	public string name;
	public string tag;
	public string motto;
	public int currentSize;
	public int goldBars;
	public List<TPlayer> members;
	public long topKillerId;
	public long topSpenderId;
	public long topRobberId;
	
	/// <summary>
	/// Private, so Instance is the only way to reach a record.
	/// </summary>
	private GangContext () {}
	
	public static GangContext Instance { 
		get {
			if (instance == null) {
				instance = new GangContext ();
			}
			return instance;
		}
	}
}
