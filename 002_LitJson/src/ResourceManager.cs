/*
 * Runs resource updating as a state machine that Update polls each frame. BEFORE_PREPARING starts
 * a coroutine that runs the DataFileManager steps in order and then takes its resource graph.
 * DOWNLOADING then keeps launching ProceedDownloading, which collects finished WWW requests and
 * starts new ones, with at most five in flight. Completion climbs the graph through
 * whatDependsOnThis. Sync-saved files and asset bundles are saved and propagated at once. Other
 * files stay in memory until all of a label's children are in; WriteFileWrapper then writes them
 * on a worker thread and calls back on the main thread. The static API works through one instance,
 * and BeginResourceUpdate must be called to leave CREATED.
 */
using UnityEngine;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

public class ResourceManager : MonoBehaviour
{
	
	private delegate bool ResourcePredicate(HNResource res);
	/// <summary>
	/// PREPARING and TRANSITION mark a coroutine pass in progress, so Update does not start another
	/// one while it yields.
	/// </summary>
	public enum Status {
		CREATED,
		BEFORE_PREPARING,
		PREPARING,
		DOWNLOADING,
		TRANSITION,
		DONE
	}
	
    public const int MAX_CONCURRENT_DOWNLOADS = 5;
	public static readonly string TOP_LEVEL = "top_level";
	public static readonly string SECONDARY_LEVEL = "secondary_level";
	public static readonly string LABEL_SYNC_SAVE = "sync_save";
    private const float CHECK_DOWNLOAD_RATE = 2.0f;
	private const int SAVE_LOCAL_HASHES_LIMIT = 10;
	private float lastCheckDownloadTime;
	public IResourceManager managerDelegate;
	private List<HNResource> currentDownloads = new List<HNResource>();
	private Status status;
	/// <summary>
	/// Counts finished downloads down from 10. Once it goes below zero (after 11 finishes) the
	/// local hashes are saved and the counter is reset.
	/// </summary>
	private int saveLocalHashesLimit = 10;
	/// <summary>
	/// Label priority order, front first; UpdateTopLevelLabel moves a label to index 0.
	/// </summary>
	private List<string> labelsToUpdate = new List<string>();
	private bool _readyToDownload;
	private static ResourceManager instance;
	private DataFileManager dataManagerInstance;
	private Dictionary<string, HNResource> resources = new Dictionary<string, HNResource>();
	
	public static bool readyToDownload {
		get {
			return !(instance == null) && instance._readyToDownload;
		}
	}
	
	/// <summary>
	/// Only a CREATED manager moves on, so later calls change nothing but still return true. It
	/// returns false only when no instance is alive.
	/// </summary>
	public static bool BeginResourceUpdate()
	{
		if(instance == null)
			return false;
		
		if(instance.status == Status.CREATED) {
			instance.status = Status.BEFORE_PREPARING;
		}
		
		return true;
	}
	
    /// <summary>
    /// resources stays empty until preparation finishes, so this returns false before then. The
    /// label is removed before being inserted at the front, so it appears only once. Any earlier
    /// callback is replaced.
    /// </summary>
    public static bool UpdateTopLevelLabel(string labelName, HNResource.DownloadCallback callback)
    {
        if (instance == null || !instance.resources.ContainsKey(labelName))
            return false;

        if (instance.labelsToUpdate.Contains(labelName))
            instance.labelsToUpdate.Remove(labelName);

        instance.labelsToUpdate.Insert(0, labelName);
        instance.resources[labelName].downloadCallback = callback;

        return true;
    }
	
	/// <summary>
	/// An unknown name or a missing instance counts as done, so callers polling this do not wait
	/// forever.
	/// </summary>
	public static bool ResourceUpdateDone(string name) {
		if(instance == null || !instance.resources.ContainsKey(name))
			return true;
		return instance.resources[name].status == HNResource.Status.SUCCESS || instance.resources[name].status == HNResource.Status.FAILURE;
	}
	
	/// <summary>
	/// Sums over the label's direct children: each child's initialDownloadCount minus the entries
	/// still left in its thisDependsOnWhat. E.g. children with counts 4 and 6 that have 1 and 6
	/// entries left give (3+0)/10 = 0.3.
	/// </summary>
	public static float GetFinishedResourcesRatio(string topLevelLabelName)
	{
		if (!instance.resources.ContainsKey(topLevelLabelName))
			return 1.0f;
		
		if (instance.resources[topLevelLabelName].thisDependsOnWhat.Count == 0)
			return 1.0f;
		
		int total = 0;
		int done = 0;
		foreach (HNResource res in instance.resources[topLevelLabelName].thisDependsOnWhat) {
			total += res.initialDownloadCount;
			done += res.initialDownloadCount - res.thisDependsOnWhat.Count;
		}
		
		return total == 0 ? 1.0f : (1.0f * done) / total;
	}

    /// <summary>
    /// Registers the singleton used by every static member and adds a DataFileManager to the same
    /// GameObject.
    /// </summary>
    public void Awake()
    {
        instance = this;

		dataManagerInstance = gameObject.AddComponent<DataFileManager>();
    }

	public void Start()
	{
		dataManagerInstance.managerDelegate = managerDelegate;
	}

	/// <summary>
	/// Clearing instance makes the static API fall back to its defaults. The hashes are saved one
	/// last time.
	/// </summary>
	public void OnDestroy()
    {
        instance = null;

		dataManagerInstance.SaveLocalHashesJsonFile();
	}

    /// <summary>
    /// In DONE the hashes are saved on every frame in which no background write is pending. In
    /// DOWNLOADING a coroutine is started each frame, but each one exits at once until the check
    /// interval has passed.
    /// </summary>
    public void Update()
    {
		switch (status) {
		case Status.DONE:
			if (WriteFileWrapper.list.Count == 0) {
				dataManagerInstance.SaveLocalHashesJsonFile();
			}
			break;
		case Status.BEFORE_PREPARING:
			StartCoroutine(StartUpdatingDataFiles());
			break;
		case Status.DOWNLOADING:
			StartCoroutine(ProceedDownloading());
			break;
		}

    }
	
	private IEnumerator StartUpdatingDataFiles()
	{
		// Leaving BEFORE_PREPARING first keeps Update from starting this coroutine again on the
		// next frame.
		status = Status.PREPARING;
		
		// Each yield waits for one DataFileManager step to finish, so the version check, the hash
		// checks and the dependency build run strictly in sequence. Only after all of them are the
		// graph adopted and downloading enabled.
		yield return StartCoroutine(dataManagerInstance.CheckVersion());
		
		yield return StartCoroutine(dataManagerInstance.CheckHashesJson());
		
		yield return StartCoroutine(dataManagerInstance.StartUpdatingHashesJson());
		
		yield return StartCoroutine(dataManagerInstance.StartUpdatingDependency());
		
		resources = dataManagerInstance.resources;
		
		_readyToDownload = true;
		
		status = Status.DOWNLOADING;
		
		yield break;
	}
	
    private IEnumerator ProceedDownloading()
    {
		// Throttles passes to one every CHECK_DOWNLOAD_RATE seconds.
		if (Time.time - lastCheckDownloadTime < CHECK_DOWNLOAD_RATE)
			yield break;
		
		status = Status.TRANSITION;
		
		lastCheckDownloadTime = Time.time;

        List<HNResource> finishedDownloads = new List<HNResource>();
        foreach (var res in currentDownloads) {
            if (res.www.isDone) {
                // These currentDownloads are either SUCCESS or FAILURE.
                // Those that are successful will be also used to update labels, etc.
                finishedDownloads.Add(res);
                // A request that finished with a null error counts as SUCCESS; any error counts as
                // FAILURE.
                res.status = (res.www.error == null ? HNResource.Status.SUCCESS : HNResource.Status.FAILURE);

				// Successful sync-saved files and asset bundles are saved and propagated straight
				// away, and continue skips the buffered path below. A bundle's WWW is released
				// first after BundleUpdated is reported.
				if (res.needSyncSave || res.name.EndsWith(HNResource.AssetBundleSuffix)) {
					if (res.status == HNResource.Status.SUCCESS) {
						if (res.name.EndsWith(HNResource.AssetBundleSuffix)) {
							managerDelegate.BundleUpdated(res.name);
							res.www.Dispose();
							res.www = null;
						}
						SyncSaveAndRecursivelyNotifyLabels(res);
						if (!res.needSyncSave) {
							yield return new WaitForSeconds(0.5f);
						}
						continue;
					}
				}
				
				// A failed bundle is released. If the error is the same-name-already-loaded error,
				// it goes to WAITING_FOR_RETRY, which the retry selection picks up again;
				// otherwise it stays FAILURE.
				if (res.name.EndsWith(HNResource.AssetBundleSuffix)) {
					if (res.www.error == HNResource.SAME_NAME_ASSET_BUNDLE_ERROR) {
						res.status = HNResource.Status.WAITING_FOR_RETRY;
						managerDelegate.BundleAlreadyLoaded(res.name);
					}
					res.www.Dispose();
					res.www = null;
				}
				else {
					// Other files keep their bytes in memory. Passing true only counts this child
					// as finished on each parent, and a parent's files are written once every
					// child has been counted.
					if (res.status == HNResource.Status.SUCCESS) {
						res.downloadedBytes = res.www.bytes;
	                 	res.downloadedWithoutError = true;
						yield return new WaitForSeconds(0.5f);
					}
					this.NotifyLabelsDependingOnResource(res, true);
				}
            }
        }
		
		// Removal happens after the loop because currentDownloads cannot change while it is being
		// iterated.
		foreach (var res in finishedDownloads) {
            currentDownloads.Remove(res);
			saveLocalHashesLimit--;
        }

		if (saveLocalHashesLimit < 0) {
			dataManagerInstance.PeriodicallySaveLocalHashesJsonFile();
			saveLocalHashesLimit = SAVE_LOCAL_HASHES_LIMIT;
		}
		
        // Fills the free slots, e.g. with 2 still running, up to 3 new resources are requested.
        int newDownloadCount = MAX_CONCURRENT_DOWNLOADS - currentDownloads.Count;
        List<HNResource> newDownloads = GetNextResourcesToUpdate(newDownloadCount);
        foreach (var res in newDownloads) {
			HNDebug.Log(("Start downloading: " + res.name));
            currentDownloads.Add(res);
			if (res.name.EndsWith(HNResource.AssetBundleSuffix)) {
				int version = managerDelegate.CurrentBundleVersion(res.name);
				// Asks for version current+1, so a copy cached under the current version is not
				// reused.
				res.www = WWW.LoadFromCacheOrDownload(managerDelegate.RemotePath(res.uri), version + 1);
			}
			else {
				res.www = new WWW(managerDelegate.RemotePath(res.uri));
			}
			yield return new WaitForSeconds(0.5f);
        }

		// No request is in flight after refilling, so no candidate was left and the manager moves
		// to DONE.
		if (currentDownloads.Count == 0) {
			status = Status.DONE;
		}
		else {
			status = Status.DOWNLOADING;
		}
        yield break;
    }
	
	/// <summary>
	/// For a successful file, writes the bytes straight to fileName (asset bundles skip the write)
	/// and records the update. Then, for each parent, it removes this child from the parent's
	/// pending list and reports the child to the parent's callback. When a parent has nothing left,
	/// it is marked SUCCESS, reports itself, and is processed the same way, so completion climbs
	/// the graph.
	/// </summary>
	private void SyncSaveAndRecursivelyNotifyLabels(HNResource res)
	{
		if (res.isFile && res.status == HNResource.Status.SUCCESS) {
			if (!res.name.EndsWith(HNResource.AssetBundleSuffix)) {
				File.WriteAllBytes(res.fileName, res.www.bytes);
				res.www.Dispose();
			}
			res.writtenToFile = true;
			dataManagerInstance.ResourceUpdated(res.name);
		}
		foreach (var dependency in res.whatDependsOnThis) {
			dependency.thisDependsOnWhat.Remove(res);
			if (dependency.downloadCallback != null) {
				dependency.downloadCallback(res.name, true);
			}
			if (dependency.thisDependsOnWhat.Count == 0) {
				dependency.status = HNResource.Status.SUCCESS;
				if (dependency.downloadCallback != null) {
					dependency.downloadCallback(dependency.name, true);
				}
				SyncSaveAndRecursivelyNotifyLabels(dependency);
			}
		}
	}

	public static void NotifyIndependentLabels(HNResource res, bool needWriteFile)
	{
		if (instance == null)
			return;
		instance.NotifyLabelsDependingOnResource(res, needWriteFile);
	}
	
	/// <summary>
	/// Has two modes. With needWriteFile true, each parent only counts finished children in
	/// numberOfFinishedDepends; once that count equals its pending list length (e.g. 3 of 3), the
	/// parent's files are written in the background. With false, the child is removed from each
	/// parent's list and reported, and a parent left with an empty list becomes SUCCESS.
	/// </summary>
	public void NotifyLabelsDependingOnResource(HNResource res, bool needWriteFile)
	{
		foreach (var dependency in res.whatDependsOnThis) {
			if (needWriteFile) {
				dependency.numberOfFinishedDepends++;
			}
			else {
				dependency.thisDependsOnWhat.Remove(res);
			}
			if (!needWriteFile && dependency.downloadCallback != null)
				dependency.downloadCallback(res.name, true);
			if ((needWriteFile && dependency.thisDependsOnWhat.Count == dependency.numberOfFinishedDepends) || dependency.thisDependsOnWhat.Count == 0) {
				if (needWriteFile) {
					this.StartWritingFiles(dependency);
				}
				else {
					dependency.status = HNResource.Status.SUCCESS;
					if (dependency.downloadCallback != null)
						dependency.downloadCallback(dependency.name, true);
				}
			}
		}
	}
	
	private void StartWritingFiles(HNResource dep)
	{
		// Nothing is written for a node that no other node depends on.
		if (dep.whatDependsOnThis.Count == 0) {
			return;
		}
		managerDelegate.LogString("[Resource Updater] StartWritingFiles for " + dep.name);
		// The wrapper adds itself to WriteFileWrapper.list, which keeps DONE from saving hashes
		// until UpdateResourceDictionary removes it.
		WriteFileWrapper fileWraper = new WriteFileWrapper(this, dep);
		ThreadStart job = new ThreadStart(fileWraper.WriteFiles);
		Thread thread = new Thread(job);
		thread.Priority = System.Threading.ThreadPriority.Lowest;
		thread.Start();
	}
	
	/// <summary>
	/// Runs on the main thread, scheduled by WriteFiles. Each child written to its ".download" file
	/// has its buffer and request released, replaces the old file, and is recorded. The label then
	/// becomes SUCCESS and propagates in remove mode.
	/// </summary>
	public void UpdateResourceDictionary(WriteFileWrapper wrapper, HNResource label)
	{
		WriteFileWrapper.list.Remove(wrapper);
		List<HNResource> doneList = label.thisDependsOnWhat.Where(res => res.www != null && res.downloadedWithoutError && res.writtenToFile).ToList<HNResource>();
		foreach (var res in doneList) {
			res.downloadedBytes = null;
			res.www.Dispose();
			res.www = null;
			File.Delete(res.fileName);
			File.Move(res.fileName + ".download", res.fileName);
			dataManagerInstance.ResourceUpdated(res.name);
		}
		label.status = HNResource.Status.SUCCESS;
		NotifyLabelsDependingOnResource(label, false);
	}

    /// <summary>
    /// Walks labels in priority order that are still waiting, taking waiting grandchildren: label,
    /// then waiting child, then that child's waiting children. It then takes any waiting file
    /// anywhere, and finally retry candidates. Each pick becomes BEING_DOWNLOADED, so no resource
    /// is chosen twice, and num caps the total.
    /// </summary>
    private List<HNResource> GetNextResourcesToUpdate(int num)
    {
        List<HNResource> nextResources = new List<HNResource>();

        foreach (var labelName in labelsToUpdate) {
            if (num <= 0)
                break;
            if (!resources.ContainsKey(labelName) || resources[labelName].status != HNResource.Status.WAITING_FOR_UPDATE)
                continue;

            foreach (var res in resources[labelName].thisDependsOnWhat) {
                if (num <= 0)
                    break;
                if (res.status != HNResource.Status.WAITING_FOR_UPDATE)
                    continue;

                foreach (var a in res.thisDependsOnWhat) {
                    if (num <= 0)
                        break;
                    if (a.status == HNResource.Status.WAITING_FOR_UPDATE) {
                        nextResources.Add(a);
                        a.status = HNResource.Status.BEING_DOWNLOADED;
                        num--;
                    }
                }
            }
        }

		AddResourcesForDownloadOnCondition(nextResources, ref num, res => res.isFile && res.status == HNResource.Status.WAITING_FOR_UPDATE);
		
		AddResourcesForDownloadOnCondition(nextResources, ref num, res => res.isFile && res.status == HNResource.Status.WAITING_FOR_RETRY);
		
        return nextResources;
    }
	
	private void AddResourcesForDownloadOnCondition(List<HNResource> nextResources, ref int num, ResourcePredicate predicate)
	{
		// Where is evaluated lazily, so a status changed earlier in this pass is seen when an
		// element is tested.
		foreach (var a in resources.Values.Where(res => predicate(res))) {
            if (num <= 0)
                break;
            nextResources.Add(a);
            a.status = HNResource.Status.BEING_DOWNLOADED;
            num--;
		}
	}
}
