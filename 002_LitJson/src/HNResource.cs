/*
 * Models one node in a resource dependency graph, either a downloadable file or a label that
 * groups other nodes. It holds the node's download state, its in-flight WWW request and buffered
 * bytes, and its target path on disk. It also keeps links both ways: to the nodes it needs and to
 * the labels that need it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class HNResource
{
	public enum Status {
		WAITING_FOR_UPDATE,
		BEING_DOWNLOADED,
		SUCCESS,
		WAITING_FOR_RETRY,
		FAILURE
	}
	
    public delegate void DownloadCallback(string resName, bool success);
	public static readonly string AssetBundleSuffix = ".assetbundle";
	public static readonly string SAME_NAME_ASSET_BUNDLE_ERROR = "Cannot load cached AssetBundle. A file of the same name is already loaded from another AssetBundle.";
	public HNResource.Status status;
	public bool needSyncSave;
	public string fileName;
	public int numberOfFinishedDepends;
	public int initialDownloadCount;
	public HNResource.DownloadCallback downloadCallback;
	public WWW www;
	public bool downloadedWithoutError;
	public bool writtenToFile;
	public byte[] downloadedBytes;
	public bool isFile = true;
	public string name = string.Empty;
	public string uri = string.Empty;
	public List<HNResource> whatDependsOnThis = new List<HNResource>();
	public List<HNResource> thisDependsOnWhat = new List<HNResource>();
	
    public HNResource(string name, string fullPath, bool isFile)
	{
		this.name = name;
		this.isFile = isFile;
		if (name != null && name.Length > 0 && isFile) {
			this.fileName = fullPath;
			if (this.fileName.StartsWith("file://")) {
				this.fileName = this.fileName.Remove(0, 7);
			}
		}
	}
}
