/// <summary>
/// Bundle-update bookkeeping: per-bundle versions, remote, persistent and app paths, update-exempt
/// files, app-update state and logging.
/// </summary>
public interface IResourceManager
{
	bool IsAppUpdated { get; }

	void AppUpdateDone();

	void BundleUpdated(string name);

	void BundleAlreadyLoaded(string name);

	int CurrentBundleVersion(string name);

	string RemotePath(string name);

	string PersistentPath(string name);

	string AppPath(string relativePath, string name);

	string[] FilesExemptFromUpdate { get; }

	void LogString(string toLog);
}
