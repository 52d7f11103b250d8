/*
 * The per-frame pump of ThreadScheduler: Install puts one hook object in the game, kept across
 * level loads, whose Update makes the calls queued for the main thread.
 */
using UnityEngine;

public class ThreadSchedulerHook : MonoBehaviour
{
	static ThreadSchedulerHook hook;

	public static void Install()
	{
		if (hook == null)
		{
			GameObject go = new GameObject("ThreadSchedulerHook");
			DontDestroyOnLoad(go);
			hook = go.AddComponent<ThreadSchedulerHook>();
		}
	}

	void Update()
	{
		ThreadScheduler.Run();
	}
}
