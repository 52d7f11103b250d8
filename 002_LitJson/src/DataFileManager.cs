/*
 * Keeps a local record of per-file hashes in sync with the hashes bundled in the app and with the
 * server copy, and builds the set of resources that must be downloaded. CheckVersion runs after an
 * app update and merges the bundled hashes into the local table. CheckHashesJson compares an MD5
 * of the local hashes text with the server's MD5 and sets needsUpdate when they differ.
 * StartUpdatingHashesJson and StartUpdatingDependency then fill resources and link them into a
 * dependency graph. ResourceUpdated and the save methods write the hash table back to disk, and
 * they do nothing unless needsUpdate is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataFileManager : MonoBehaviour{

	public const string DEPENDENCY_FILE = "depends.json";
	public const string HASHES_JSON_FILE = "hashes.json";
	public const string HASHES_JSON_MD5 = HASHES_JSON_FILE + ".md5";
    public const string TIMESTAMP = "timestamp";

	/// <summary>
	/// Hash tables keyed by file name, with hash strings as values; localHashes also carries the
	/// TIMESTAMP entry written on each save.
	/// </summary>
	private Hashtable serverHashes = new Hashtable();
	private Hashtable localHashes = new Hashtable();
	
	/// <summary>
	/// Gates StartUpdatingHashesJson, StartUpdatingDependency and both save methods; only
	/// CheckHashesJson and CheckVersion set it.
	/// </summary>
	private bool needsUpdate;
	/// <summary>
	/// Once true, the save methods become no-ops, so the hashes file is written at most once after
	/// a final save or a direct sync.
	/// </summary>
	private bool localHashesJsonFileSaved = false;

	public Dictionary<string, HNResource> resources = new Dictionary<string, HNResource>();
	
	public  IResourceManager managerDelegate;

	

	/// <summary>
	/// Runs only when the delegate reports an app update, and marks that update handled before
	/// doing any work, so it runs once per update even if it stops early.
	/// </summary>
	public IEnumerator CheckVersion()
	{
		if (!managerDelegate.IsAppUpdated) yield break;
		managerDelegate.AppUpdateDone();
		string localHashesJsonFilePath = PersistentPathForWWW(HASHES_JSON_FILE);
		string appHashesJsonFilePath   = managerDelegate.AppPath(string.Empty,
		                                                        HASHES_JSON_FILE);
		
		managerDelegate.LogString("[Data File Manager] local hashes json path: " +
		                           localHashesJsonFilePath);
		managerDelegate.LogString("[Data File Manager] app hashes json path: " +
		                           appHashesJsonFilePath);

		// When the persistent and bundled paths are the same, there is nothing to merge.
		if (localHashesJsonFilePath == appHashesJsonFilePath) yield break;
		
		WWW appHashesFile = new WWW(appHashesJsonFilePath);
		yield return appHashesFile;
        Hashtable appHashes = new Hashtable();
        if (appHashesFile.error == null)
        {
			appHashes = (Hashtable)MiniJSON.JsonDecode(appHashesFile.text);
		}
		
		float appTimestamp = 0f;
		// The timestamp is read as text and parsed, so a missing key, or a value that won't parse,
		// ends up as 0.
		string appTimestampString = appHashes.ContainsKey(TIMESTAMP) ? appHashes[TIMESTAMP] + string.Empty : "0";
		managerDelegate.LogString("[Data File Manager] app timestamp: " + appTimestampString);
		float.TryParse(appTimestampString, out appTimestamp);
		// A bundled hashes file without a usable timestamp (below 1) is treated as absent, and the
		// merge is skipped.
		if (appTimestamp < 1f) {
			yield break;
		}
		
		WWW localHashesFile = new WWW(localHashesJsonFilePath);
		yield return localHashesFile;
        if (localHashesFile.error == null)
        {
			localHashes      = (Hashtable)MiniJSON.JsonDecode(localHashesFile.text);
		}
		
		float localTimestamp = 0f;
		string localTimestampString = localHashes.Contains(TIMESTAMP) ? localHashes[TIMESTAMP] + string.Empty : "0";
		
		float.TryParse(localTimestampString, out localTimestamp);

		// A local file without a timestamp is thrown away, so every bundled entry then counts as
		// changed and is copied in.
		if (localTimestamp < 1f) {
			localHashes = new Hashtable();
		}
		
		

		//Check for updates and copy new keys to local hashes
		foreach(string name in appHashes.Keys)
		{
			// Only string values are hashes; the timestamp and any other non-string entries are
			// skipped.
			if(appHashes[name].GetType() != typeof(string)) continue;
			string localHash = localHashes.Contains(name) && localHashes[name].GetType() == typeof(string) ? (string)localHashes[name] : string.Empty;
			if(localHash == (string)appHashes[name]) continue;
            
			localHashes[name] = appHashes[name];
			
			// If the file is a bundle, do not include it in the resources dictionary yet, since the bundle is not loaded and headers are not updated, so it does
			// not have bundleID. This is done to prepare for when a new asset is added to an existing AB, or a new AB is added, we may end up with 2 ABs with the
			// same bundleID.
			if(name.EndsWith(HNResource.AssetBundleSuffix))
			{
                managerDelegate.BundleUpdated(name);
			}
			else
			{
                string cachedFileName = managerDelegate.PersistentPath(name);
                if(System.IO.File.Exists(cachedFileName))
                {
                    managerDelegate.LogString("[DATA] deleting " + cachedFileName);
                    // Deleting the stale cached copy makes the bundled version be used instead of
                    // an outdated persistent one.
                    File.Delete(cachedFileName);
                }
			}
		}
		// needsUpdate is set around the save because PeriodicallySaveLocalHashesJsonFile returns
		// early without it; it is cleared again so later steps don't treat this merge as a server
		// update.
		needsUpdate = true;
		PeriodicallySaveLocalHashesJsonFile();
		needsUpdate = false;
	}

	/// <summary>
	/// Picks the persistent hashes file if one exists, otherwise the bundled one, and downloads the
	/// server's MD5 of its hashes file for comparison.
	/// </summary>
	public IEnumerator CheckHashesJson()
	{
		string localHashesJsonFilePath = managerDelegate.PersistentPath(HASHES_JSON_FILE);
		if (File.Exists(localHashesJsonFilePath))
		{
			managerDelegate.LogString("[Data File Manager] local hashes json file found, check if needs update.");
			localHashesJsonFilePath = PersistentPathForWWW(HASHES_JSON_FILE);
		}
		else
		{
			managerDelegate.LogString("[Data File Manager] No local hashes json,use raw data.");
			localHashesJsonFilePath = managerDelegate.AppPath(string.Empty, HASHES_JSON_FILE);
		}

		managerDelegate.LogString("[Data File Manager] local hashes json file path:" + localHashesJsonFilePath);
		WWW localHashesFile = new WWW(localHashesJsonFilePath);
		yield return localHashesFile;

		WWW download = new WWW(managerDelegate.RemotePath("/" + HASHES_JSON_MD5));
		yield return download;

		string localHashString = string.Empty;
		if (localHashesFile.error == null)
		{
			localHashString = localHashesFile.text;
		}

		// If both reads fail, the local side is the MD5 of an empty string, a 32-character hex
		// string, while the server side stays empty, so they differ and an update is flagged.
		string localHashesMd5 = getMd5Hash(localHashString);
		string serverHashesMd5 = string.Empty;
        if (download.error == null)
		{
			serverHashesMd5 = download.text.Trim();
		}

		if (localHashesMd5 == serverHashesMd5)
		{
			managerDelegate.LogString("[Data File Manager] No update needed");
			yield break;
		}

		managerDelegate.LogString("[Data File Manager] Local md5 is [" + localHashesMd5 + "]");
		managerDelegate.LogString("[Data File Manager] Remote md5 is [" + serverHashesMd5 + "]");

		needsUpdate = true;
		// Replaces localHashes with the text that was hashed, so later comparisons run against the
		// same data the MD5 covered.
		localHashes = (Hashtable)MiniJSON.JsonDecode(localHashString);
	}

	
	/// <summary>
	/// Downloads the full server hashes file and adds a resource for each file whose server hash
	/// differs from the local one. If none differ, it writes the server file as the new local copy.
	/// </summary>
	public IEnumerator StartUpdatingHashesJson() {

		if (!needsUpdate) yield break;

		if (localHashes == null) {
			localHashes = new Hashtable();
		}
		
		managerDelegate.LogString("[Data File Manager] Start updating hashes json " + managerDelegate.RemotePath("/" + HASHES_JSON_FILE));

		WWW download = new WWW(managerDelegate.RemotePath("/" + HASHES_JSON_FILE));
		yield return download;
		// A failed download is treated as an empty JSON object, which gives an empty serverHashes
		// and no resources.
		string serverHashString = "{}";
        if (download.error == null)
        {
			serverHashString = download.text;
		}
		managerDelegate.LogString("[Data File Manager] serverHashString length = " + serverHashString.Length);
		
		serverHashes = (Hashtable)MiniJSON.JsonDecode(serverHashString);
		if (serverHashes == null) {
			serverHashes = new Hashtable();
		}
		

		//Check for updates
		foreach(string name in serverHashes.Keys)
		{
			if(!ShouldResourceBeAddedToResourcesDict(name)) continue;
			HNResource res = new HNResource(name, managerDelegate.PersistentPath(name), true);
			resources[name] = res;
		}
		if (resources.Count == 0)
		{
			managerDelegate.LogString("[Hashes File Manager] Nothing to update, synchronize hashes file");
            if (download.error == null)
            {
                // With nothing to download, the server text can be stored as is, making local and
                // server MD5 match on the next CheckHashesJson.
                File.WriteAllText(managerDelegate.PersistentPath(HASHES_JSON_FILE), serverHashString);
            }
            else
            {
                managerDelegate.LogString("[Hashes File Manager] Download hashes file fail: " + download.error);
            }
            // Set even when the download failed, so the later save calls don't overwrite the
            // hashes file during this run.
            localHashesJsonFileSaved = true;
		}
        else
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(string.Format("Resources to update [{0}]: [\n", resources.Count));
            foreach(HNResource r in resources.Values)
            {
                sb.Append(string.Format("{0}, {1}\n", r.name, r.status));
            }
            sb.Append("]");
            managerDelegate.LogString(sb.ToString());
        }
        download.Dispose();
	}

	/// <summary>
	/// A name qualifies when it is non-empty, not exempt, has a string hash on the server, and is
	/// either missing locally or has a different local hash. The checks short-circuit in that
	/// order, so a name that fails an early check never reaches the lookups.
	/// </summary>
	private bool ShouldResourceBeAddedToResourcesDict(string resName)
	{
        bool result = !string.IsNullOrEmpty(resName)
                      && !managerDelegate.FilesExemptFromUpdate.Contains(resName)
                      && serverHashes[resName].GetType() == typeof(string)
                      && (!localHashes.Contains(resName)
                          || (string)localHashes[resName] != (string)serverHashes[resName]);
		
		return result;
	}

    /// <summary>
    /// Hashes the text's bytes under Encoding.Default and formats each byte as two lowercase hex
    /// digits, so the 16-byte digest becomes 32 characters; for example, byte 10 becomes "0a".
    /// </summary>
    private static string getMd5Hash(string input)
    {
        MD5 md5Hash = MD5.Create();
        byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

        StringBuilder sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    /// <summary>
    /// Chooses where to read depends.json from. The server copy is used when it is among the
    /// resources to update, the bundled copy when no persistent copy exists, and otherwise the
    /// persistent copy. When the source was not the persistent file, it writes the text to the
    /// persistent path.
    /// </summary>
    public IEnumerator StartUpdatingDependency() {
		if (!needsUpdate) yield break;
		 
		string dependencyText = null;
		string dependencyPath = PersistentPathForWWW(DEPENDENCY_FILE);
        bool copyToPersistent = false;
		if (resources.ContainsKey(DEPENDENCY_FILE))
		{
			dependencyPath = managerDelegate.RemotePath("/" + DEPENDENCY_FILE);
            copyToPersistent = true;
		}
		else if(!File.Exists(managerDelegate.PersistentPath(DEPENDENCY_FILE)))
		{
            dependencyPath = managerDelegate.AppPath(string.Empty, DEPENDENCY_FILE);
            copyToPersistent = true;
		}

		managerDelegate.LogString("[Hashes File Manager] Getting dependency from " + dependencyPath);
        WWW download = new WWW(dependencyPath);
        yield return download;
        if (download.error == null)
        {
			dependencyText = download.text;

			// Only write to file after read the file to write local version.
			if (dependencyText != null && copyToPersistent)
			{
				File.WriteAllText(managerDelegate.PersistentPath(DEPENDENCY_FILE), dependencyText);
			}
		}
		download.Dispose();

		// Without dependency text, the graph, sync-save flags and notifications are all skipped.
		if (dependencyText == null) yield break;

        Hashtable dependency = (Hashtable)MiniJSON.JsonDecode(dependencyText);

        if (resources.ContainsKey(DEPENDENCY_FILE))
        {
            // Records depends.json as current only after its new text has been read and saved.
            this.localHashes[DEPENDENCY_FILE] = this.serverHashes[DEPENDENCY_FILE];
        }
        
        UpdateResourcesWithDependencies(dependency);
        UpdateResourcesWithSyncSave(dependency);
        NotifyIndependentReadyLabels();
	}

	/// <summary>
	/// Adds every dependent named in the merged dependency table to resources. It then links each
	/// dependency that is already in resources in both directions, and sets that dependency's uri
	/// to the full path given.
	/// </summary>
	void UpdateResourcesWithDependencies(Hashtable dependency)
	{
		Hashtable realDependency = GenerateRealDependency(dependency);
		
		// Check all dependents and make sure they are in the resources list.
		foreach (string res in realDependency.Keys)
		{
			if (!resources.ContainsKey(res))
			{
				resources[res] = new HNResource(res, managerDelegate.PersistentPath(res), false);
			}							
		}		
		
		foreach (DictionaryEntry de in realDependency)
		{
			string dependent = (string)de.Key;
			ArrayList onWhichDependOn = (ArrayList)de.Value;
			
			foreach (string resPath in onWhichDependOn)
			{
				// Takes the text after the last "/" as the resource name; with no slash,
				// LastIndexOf gives -1 and the whole string is used. For example, "a/b/x.ab" gives
				// "x.ab".
				int start = resPath.LastIndexOf("/") + 1;
				string assetBundle = resPath.Substring(start);
				if (resources.ContainsKey(assetBundle))
				{
					resources[assetBundle].uri = resPath;
					resources[assetBundle].whatDependsOnThis.Add(resources[dependent]);
					resources[dependent].thisDependsOnWhat.Add(resources[assetBundle]);
				}
			}
		}
	}

    string PersistentPathForWWW(string name)
    {
        return string.Format("{0}://{1}", "file", managerDelegate.PersistentPath(name));
    }

    /// <summary>
    /// Flags each resource named in the optional "sync_save" list, but only resources already in
    /// resources whose isFile is true.
    /// </summary>
    void UpdateResourcesWithSyncSave(Hashtable dependency)
    {
        ArrayList syncOnTheseFiles = dependency.ContainsKey("sync_save") && dependency["sync_save"] != null
                                         ? (ArrayList) dependency["sync_save"]
                                         : new ArrayList();
		
        foreach(string name in syncOnTheseFiles)
        {
            if (resources.ContainsKey(name) && resources[name].isFile)
            {
                resources[name].needSyncSave = true;
            }
        }
    }

	/// <summary>
	/// Merges "top_level" into "secondary_level"; on a shared key the top-level list wins. The
	/// returned table is the decoded secondary table itself, changed in place.
	/// </summary>
	Hashtable GenerateRealDependency(Hashtable dependency)
	{
		Hashtable topLevel = dependency.ContainsKey("top_level") && dependency["top_level"] != null
		                         ? (Hashtable)dependency["top_level"]
		                         : new Hashtable();

		Hashtable secondaryLevel = dependency.ContainsKey("secondary_level") && dependency["secondary_level"] != null
		                         ? (Hashtable)dependency["secondary_level"]
		                         : new Hashtable();

		foreach (DictionaryEntry de in topLevel)
		{
			secondaryLevel[de.Key] = de.Value;
		}

		return secondaryLevel;	
	}
	
	/// <summary>
	/// Marks non-file resources that have no dependencies as SUCCESS and notifies them. It then
	/// keeps only resources with at least one link in either direction, which also drops the ones
	/// just notified.
	/// </summary>
	void NotifyIndependentReadyLabels()
	{
		foreach(HNResource r in resources.Values)
		{
			
            if(!r.isFile && r.thisDependsOnWhat.Count == 0)
			{
				r.status = HNResource.Status.SUCCESS;
				ResourceManager.NotifyIndependentLabels(r, false);
			}			
		}
		
		resources = resources.Where(r => r.Value.whatDependsOnThis.Count > 0
		                            || r.Value.thisDependsOnWhat.Count > 0)
		                     .ToDictionary(r => r.Key, r => r.Value);
		
		foreach(KeyValuePair<string, HNResource> res in resources)
		{
			// Starts each remaining resource's count at its number of dependencies.
			res.Value.initialDownloadCount = res.Value.thisDependsOnWhat.Count;
		}
	}

	/// <summary>
	/// Copies the server hash for a finished resource into the local table; it is written to disk
	/// at the next save.
	/// </summary>
	public void ResourceUpdated(string name){
		localHashes[name] = serverHashes[name];
	}

	/// <summary>
	/// Final save; afterwards localHashesJsonFileSaved blocks every further write.
	/// </summary>
	public void SaveLocalHashesJsonFile()
	{
		if(localHashesJsonFileSaved || !needsUpdate) return;

		managerDelegate.LogString("[Resource Manager] Final save local hashes");
		PeriodicallySaveLocalHashesJsonFile();
		localHashesJsonFileSaved = true;
	}

	public void PeriodicallySaveLocalHashesJsonFile() 
	{
		if(localHashesJsonFileSaved || !needsUpdate) return;
        
        // Stamps the current Unix time; CheckVersion treats a timestamp of 1 or more as a valid
        // local file.
        localHashes[TIMESTAMP] = Misc.UnixEpoch(System.DateTime.Now);
        string hashesJson = MiniJSON.JsonEncode(localHashes);
	    if (hashesJson != null)
        {
            File.WriteAllText(managerDelegate.PersistentPath(HASHES_JSON_FILE), hashesJson);
        }
        
	}
}
