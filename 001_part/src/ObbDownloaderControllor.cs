/*
 * Holds back the loading scene on split-binary Android builds until the main expansion file
 * exists. Awake either opens the loading scene at once or, for split builds, asks
 * GooglePlayDownloader to fetch a missing main file. Update then polls every frame. It opens the
 * scene when not running on Android, when there is no expansion path, or when the main file path
 * exists. Numbered checkpoints go to LoadingProgress along the way.
 */
using UnityEngine;

public class ObbDownloaderControllor : MonoBehaviour  {

	[SerializeField]
	GameObject kochava;
	
	void EnableLoadingScene()
	{
		LoadingProgress.SetProgress(3);
		Object loadingScene = Resources.Load("LoadingScene");
		LoadingProgress.SetProgress(4);
		// If the first resource path finds nothing, a second path under Loading is tried.
		if(loadingScene == null)
		{
			LoadingProgress.SetProgress(5);
			loadingScene = Resources.Load("Loading/LoadingScene");
			LoadingProgress.SetProgress(6);
		}

		LoadingProgress.SetProgress(7);
		// The serialized object is optional; when set, a copy is handed to the loading scene.
		GameObject loadingSceneClone = Instantiate(loadingScene) as GameObject;
		LoadingProgress.SetProgress(8);
		if(kochava != null)
		{
			LoadingProgress.SetProgress(9);
            GameObject kochavaClone = Instantiate(kochava) as GameObject;
			LoadingProgress.SetProgress(10);
			// Strips the suffix Unity adds to copies, so "Name(Clone)" becomes "Name".
			kochavaClone.name = kochavaClone.name.Replace("(Clone)", string.Empty).Trim();
			LoadingProgress.SetProgress(11);
			loadingSceneClone.GetComponent<LoadingScene>().SetKochava(kochavaClone);
			LoadingProgress.SetProgress(12);
		}
		
		LoadingProgress.SetProgress(13);
		// Removing this object ends the Update polling.
		Destroy(this.gameObject);
		LoadingProgress.SetProgress(14);
	}
	
	void LoadObb()
	{
		LoadingProgress.SetProgress(19);
		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			LoadingProgress.SetProgress(20);
	        Debug.Log("Use GooglePlayDownloader only on Android device!");
			return;
	    }
	
		LoadingProgress.SetProgress(21);
	    string expPath = GooglePlayDownloader.GetExpansionFilePath();
		LoadingProgress.SetProgress(22);
		if (expPath == null) 
		{
			LoadingProgress.SetProgress(23);
	        Debug.Log("External storage is not available!");
		}
		else
		{	
			LoadingProgress.SetProgress(24);
	        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
	
			LoadingProgress.SetProgress(25);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

			LoadingProgress.SetProgress(26);
	        // Logs each path relative to the expansion directory by cutting off its prefix.
	        Debug.Log("Main = ..." + (mainPath == null ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
	        Debug.Log("Patch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));

			// Only a missing main file starts a fetch; a missing patch file does not.
			if(mainPath == null)
			{
				LoadingProgress.SetProgress(27);
				GooglePlayDownloader.FetchOBB();
				LoadingProgress.SetProgress(28);
			}

			LoadingProgress.SetProgress(29);
		}
	}
	
	void Awake()
	{
		LoadingProgress.SetProgress(15);
		if(!Settings.splitBinaryApplication)
		{
			LoadingProgress.SetProgress(16);
			EnableLoadingScene();
			LoadingProgress.SetProgress(17);
		}
		else
		{
			LoadingProgress.SetProgress(18);
			LoadObb();
		}
	}

	void Update()
	{
		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			EnableLoadingScene();
			return;
		}
	
	    string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) 
		{
			EnableLoadingScene();
			return;
		}

		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		// Until the main file shows up, nothing happens and the next frame checks again.
		if(mainPath != null)
		{
			EnableLoadingScene();
			return;
		}
	}
}
