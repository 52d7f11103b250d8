// Stand-in for UnityEngine.Resources: the game's resources are not here, so Load gives blank placeholders: a prefab
// (a GameObject asset named after the path's last part, carrying the game's MonoBehaviour of that exact name where
// the game has one), or a blank asset of the asked type (texture, sound, material ...). The same path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, Type> scripts;

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Object))
				systemTypeInstance = typeof(GameObject);
			string key = systemTypeInstance.FullName + ":" + path;
			if (!loaded.TryGetValue(key, out Object asset))
				loaded[key] = asset = Placeholder(path.Substring(path.LastIndexOf('/') + 1), systemTypeInstance);
			return asset;
		}

		public static Object LoadAssetAtPath(string assetPath, Type type) { return Load(Path.ChangeExtension(assetPath, null), type); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation().Complete(); }

		// A blank asset of the type, named; a GameObject carries the game's MonoBehaviour of the same name if there is one.
		internal static Object Placeholder(string name, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				Type script = Script(name);
				if (script != null)
					go.AddComponent(script);
				return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		static Type Script(string name)
		{
			if (scripts == null)
			{
				scripts = new Dictionary<string, Type>();
				foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types))
					if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && (t.Namespace == null || !scripts.ContainsKey(t.Name)))
						scripts[t.Name] = t;
			}
			return scripts.TryGetValue(name, out Type type) ? type : null;
		}

		static Type[] Types(System.Reflection.Assembly a)
		{
			try
			{
				return a.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null).ToArray();
			}
		}

		internal static void Reset()
		{
			loaded.Clear();
			scripts = null;
		}
	}
}
