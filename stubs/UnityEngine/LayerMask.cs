// Stand-in for UnityEngine.LayerMask: layer names to layer numbers (0 to 31).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The engine's built-in layers; the project's own layers (8 to 31) are not in the repo,
		// so each new name gets the next free user layer when first asked for.
		private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
		};
		private static int nextUserLayer = 8;

		// -1 for an empty name, or when all 32 layers are taken.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (layers)
			{
				int layer;
				if (layers.TryGetValue(layerName, out layer))
					return layer;
				if (nextUserLayer > 31)
					return -1;
				layers[layerName] = nextUserLayer;
				return nextUserLayer++;
			}
		}
	}
}
