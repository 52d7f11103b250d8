/*
 * The start-up progress marker: each step of the start-up reports its number through SetProgress,
 * and the marker keeps the last one reached. It is made by the first report on the main thread (the
 * socket threads' reports only reach a marker there is), survives level loads, and is destroyed by the
 * first scene shown after the splash (instance is then null again).
 */
using System.Threading;
using UnityEngine;

public class LoadingProgress : MonoBehaviour
{
	public static LoadingProgress instance;
	static readonly Thread mainThread = Thread.CurrentThread;

	public int progress;

	public static void SetProgress(int step)
	{
		if (instance == null && Thread.CurrentThread == mainThread)
		{
			GameObject go = new GameObject("LoadingProgress");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LoadingProgress>();
		}
		if (instance != null)
		{
			instance.progress = step;
		}
	}
}
