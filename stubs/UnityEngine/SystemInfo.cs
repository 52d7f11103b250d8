// Stand-in for UnityEngine.SystemInfo: facts about this machine; it has no GPU, sensors or vibrator for the player.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string uniqueIdentifier;

		// A random id made once and kept in the stand-in's data folder, so it is stable per data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueIdentifier == null)
				{
					string path = Path.Combine(StandInData.Folder, "DeviceId.txt");
					string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
					if (id.Length == 0)
					{
						id = Guid.NewGuid().ToString("N");
						File.WriteAllText(path, id);
					}
					uniqueIdentifier = id;
				}
				return uniqueIdentifier;
			}
		}

		// Shaped like the engine's Android string ("Android OS 4.4.2 / ..."), whose third word the game reads as the version.
		public static string operatingSystem
		{
			get
			{
				string name = OperatingSystem.IsLinux() ? "Linux" : OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "Mac" : Environment.OSVersion.Platform.ToString();
				return name + " OS " + Environment.OSVersion.Version;
			}
		}

		// The machine's model from its firmware tables where they can be read, else "PC".
		public static string deviceModel
		{
			get
			{
				string model = ReadFirstLine("/sys/class/dmi/id/product_name", null);
				return string.IsNullOrWhiteSpace(model) ? "PC" : model.Trim();
			}
		}

		public static DeviceType deviceType { get { return DeviceType.Desktop; } }

		// The CPU's model name, else its architecture.
		public static string processorType
		{
			get
			{
				string model = ReadFirstLine("/proc/cpuinfo", "model name");
				return model != null ? model.Substring(model.IndexOf(':') + 1).Trim() : System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
			}
		}

		public static int processorCount { get { return Environment.ProcessorCount; } }

		// In megabytes.
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }

		// -1: unknown.
		public static int graphicsPixelFillrate { get { return -1; } }

		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsVertexPrograms { get { return false; } }
		public static int supportedRenderTargetCount { get { return 0; } }

		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static bool supportsLocationService { get { return false; } }

		// The first line of the file starting with prefix (any line when prefix is null), or null.
		private static string ReadFirstLine(string path, string prefix)
		{
			try
			{
				foreach (string line in File.ReadLines(path))
				{
					if (prefix == null || line.StartsWith(prefix, StringComparison.Ordinal))
						return line;
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			return null;
		}
	}
}
