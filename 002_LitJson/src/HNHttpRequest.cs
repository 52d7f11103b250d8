/*
 * Declares a native function linked into the player itself ("__Internal") that takes a URL string
 * and a data string and returns a string.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class HNHttpRequest {

	[DllImport("__Internal")]
	public static extern string ExecSyncRequest(string urlStr, string dataStr);
}
