// Part of the Unity engine stand-in: the folder where the stand-in keeps the player's own files (PlayerPrefs, device id).
using System;
using System.IO;

namespace UnityEngine
{
	internal static class StandInData
	{
		// UNITY_STANDIN_DATA when set, else a folder under the system temp dir; made on first use.
		internal static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
				if (string.IsNullOrEmpty(folder))
					folder = Path.Combine(Path.GetTempPath(), "unity-standin");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}
	}
}
