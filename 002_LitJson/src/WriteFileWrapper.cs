/*
 * Writes one label's buffered downloads from a worker thread. The constructor registers the
 * wrapper in a static list that holds off hash saving. WriteFiles writes each file's bytes to a
 * ".download" side file, then schedules UpdateResourceDictionary on the main thread, which moves
 * the files into place and unregisters the wrapper.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

public class WriteFileWrapper {
	
	private ResourceManager rm;
	
	private HNResource label;
	
	public static List<WriteFileWrapper> list = new List<WriteFileWrapper>();
	
	public WriteFileWrapper(ResourceManager rm, HNResource label)
	{
		this.rm = rm;
		this.label = label;
		list.Add(this);
	}
	
	public void WriteFiles()
	{
		FileStream fs = null;
		var list = label.thisDependsOnWhat.Where(res => res.isFile && !res.needSyncSave && res.downloadedWithoutError).ToList<HNResource>();
		
		foreach (var res in list) {
			lock (res) {
				// Items with no buffered bytes, or already written, are skipped.
				if (res.downloadedBytes == null || res.writtenToFile)
					continue;
				fs = new FileStream(res.fileName + ".download", FileMode.Create, FileAccess.Write, FileShare.None);
				fs.Write(res.downloadedBytes, 0, res.downloadedBytes.Length);
				fs.Close();
				res.writtenToFile = true;
			}
			Thread.Sleep(200);
		}
		
		ThreadScheduler.CallInMainThread(rm, "UpdateResourceDictionary", new object[]{this, label});
	}
}
