// Stand-in for UnityEngine.Resources: the game's resources are not here, so Load gives blank placeholders: a prefab
// (a GameObject asset named after the path's last part, carrying the game's MonoBehaviour of that exact name where
// the game has one, and the screen's view, <name>ViewController, where there is one; their references to parts and
// art filled with blank ones, see Fill), or a blank asset of the asked type (texture, sound, material ...). The same
// path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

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
					AddScript(go, script, 2);
				return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// Fills the fields a saved prefab or scene sets (public or [SerializeField]) that name an engine object and are
		// empty, with blank ones: a component the object carries itself, else a component (with its view) or GameObject on
		// a child object named after the field, else an asset of the field's type; arrays and lists of them are empty.
		// The children's scripts are filled in turn, two levels down.
		internal static void Fill(Component script) { Fill(script, 2); }

		static void Fill(Component script, int depth)
		{
			for (Type t = script.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(script) != null)
						continue;
					Type ft = f.FieldType;
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
						f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
						f.SetValue(script, Activator.CreateInstance(ft));
					else if (typeof(Component).IsAssignableFrom(ft) && script.GetComponent(ft) != null)
						f.SetValue(script, script.GetComponent(ft));
					else if (ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft))
						continue;
					else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
						if (depth == 0)
							continue;
						GameObject child = new GameObject(f.Name, script.gameObject.isAsset);
						child.transform.SetParent(script.transform, false);
						f.SetValue(script, ft == typeof(GameObject) ? (object)child : AddScript(child, ft, depth - 1));
					}
					else
						f.SetValue(script, Placeholder(f.Name, ft));
				}
		}

		// Adds a script with its view (the game's <script>ViewController, where there is one), both filled.
		static Component AddScript(GameObject go, Type script, int depth)
		{
			Type view = Script(script.Name + "ViewController");
			Component added = go.AddComponent(script);
			if (view != null)
				Fill(go.AddComponent(view), depth);
			Fill(added, depth);
			return added;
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
