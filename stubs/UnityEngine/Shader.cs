// Stand-in for UnityEngine.Shader: a shader found by name; every shader is supported, none draws.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}

		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; } = -1;
		public int renderQueue { get { return 2000; } }
	}
}
