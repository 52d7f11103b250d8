/*
 * Loads one resource asynchronously through WWW, driven frame by frame from Update, and falls back
 * through a fixed chain of targets when a load fails. The subclass's ResFileWithTarget maps each
 * target to a file. A copy under the persistent data path wins over the bundled one, and
 * subclasses receive the finished request in AssetIsLoaded. ReadFileContext is a separate
 * coroutine that reads one file as text with the same lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FileLoader : MonoBehaviour
{
	protected enum Target { RES, RES_BK, RES_JPG, RES_PNG, DEFAULT_BK }
	enum Status { NOT_LOAD, LOADING, SUCCESS, FAILURE }

	WWW www;
	protected string relativePath;
	protected bool priorDownload = false;
	Target target;
	Status state;

	public void Awake()
	{
		ResetTarget(Target.RES);
	}

	public void Update()
	{
		if (www != null && !www.isDone) {
			return;
		}

		// NOT_LOAD starts a request and LOADING waits for it. SUCCESS, or FAILURE at DEFAULT_BK,
		// does nothing more until Reset.
		switch (state) {
			case Status.NOT_LOAD:
				www = new WWW(LocalResourceUrl(relativePath, ResFileWithTarget(target)));
				if (priorDownload) {
					www.threadPriority = ThreadPriority.High;
				}
				state = Status.LOADING;
				break;

			case Status.LOADING:
				if(www != null && www.isDone) {
					if(www.error == null) {
						state = Status.SUCCESS;
						AssetIsLoaded(www);
					} else {
						state = Status.FAILURE;
						if(target != Target.DEFAULT_BK) {
							// Target + 1 relies on enum order: RES, RES_BK, RES_JPG, RES_PNG, and
							// finally DEFAULT_BK.
							ResetTarget(target + 1);
						}
					}
				}
				break;
		}
	}

	protected virtual void AssetIsLoaded(WWW www)
	{

	}

	protected virtual string ResFileWithTarget(Target newTarget)
	{
		return string.Empty;
	}

	private void ResetTarget(Target newTarget)
	{
		// Targets naming the same file as the current one are skipped. E.g. if RES_BK and RES_JPG
		// name one file, failing at RES_BK moves straight to RES_PNG.
		if (target != newTarget && ResFileWithTarget(target) == ResFileWithTarget(newTarget)) {
			if (newTarget != Target.DEFAULT_BK) {
				ResetTarget(newTarget + 1);
			}
		} else {
			target = newTarget;
			state = Status.NOT_LOAD;
			if (www != null) {
				www.Dispose();
				www = null;
			}
		}
	}

	private void ResetState(){
		state = Status.NOT_LOAD;
	}

	public void Reset()
	{
		ResetState ();
		ResetTarget (Target.RES);
	}

	public void OnDestroy()
	{
		if(www != null) {
			www.Dispose();
			www = null;
		}
	}

	public static string LocalResourceUrl (string relativePath, string file)
	{
		string localPath = System.IO.Path.Combine(HNToolsController.PersistentDataPath , file);

		if (System.IO.File.Exists(localPath)) {
			return "file://" + localPath;
		}
		return AppResourceUrl (relativePath, file);
	}

	public static string AppResourceUrl (string relativePath, string file)
	{
		return System.IO.Path.Combine (Settings.RawDataPath, System.IO.Path.Combine (relativePath, file));
	}
	
	public static System.Collections.IEnumerator ReadFileContext (string relativePath, 
	                                                              string file, 
	                                                              System.Action<string> callback,
		                                                      	  System.Action<string> errback)
	{
		WWW _www = new WWW (FileLoader.LocalResourceUrl (relativePath, file));
		
		yield return _www;
		
		if(_www.error != null) {
			HNDebug.Log("www.error: " + _www.error);
			errback(_www.error);
			yield break;
		}

		callback (_www.text);
	}
}
