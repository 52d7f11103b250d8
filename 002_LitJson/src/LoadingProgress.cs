/*
 * The start-up progress marker: each step of the start-up reports its number through SetProgress,
 * and the marker keeps the last one reached. It is made by the first report, survives level loads,
 * and is destroyed by the first scene shown after the splash (instance is then null again).
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour
{
	public static LoadingProgress instance;

	public int progress;

	public static void SetProgress(int step)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("LoadingProgress");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LoadingProgress>();
		}
		instance.progress = step;
	}
}
