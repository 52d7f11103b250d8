// Stand-in for UnityEngine.Resources: the game's resources are not here, so Load gives blank placeholders: a prefab
// (a GameObject asset named after the path's last part, carrying the game's MonoBehaviour of that exact name where
// the game has one, and the screen's view, <name>ViewController or a view <name>Controller, where there is one;
// their references to parts and art filled with blank ones, see Fill), or a blank asset of the asked type (texture,
// sound, material ...), or of the type of the placeholder file at that path (ArtType) where none is asked. The same
// path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, Type> scripts;

		public static Object Load(string path) { return Load(path, ArtType(path) ?? typeof(GameObject)); }

		// The type of the art at the path: a placeholder file Resources/<path>.<ext> in the package (Data/Resources beside
		// the host program, the repo's Resources/ copied there by the build): a sound (.wav) or a texture (.png).
		static Type ArtType(string path)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			switch (file == null ? null : Path.GetExtension(file))
			{
				case ".wav": return typeof(AudioClip);
				case ".png": return typeof(Texture2D);
				default: return null;
			}
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Object))
				systemTypeInstance = typeof(GameObject);
			string key = systemTypeInstance.FullName + ":" + path;
			if (!loaded.TryGetValue(key, out Object asset))
			{
				loaded[key] = asset = Placeholder(path.Substring(path.LastIndexOf('/') + 1), systemTypeInstance);
				if (asset is GameObject prefab && EngineHost.savedPrefabs.TryGetValue(path, out Action<GameObject> saved))
					saved(prefab);
			}
			return asset;
		}

		public static Object LoadAssetAtPath(string assetPath, Type type) { return Load(Path.ChangeExtension(assetPath, null), type); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation().Complete(); }

		// A blank asset of the type, named; a GameObject carries the game's MonoBehaviour of the same name if there is one.
		internal static Object Placeholder(string name, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true) { blank = true };
				Type script = Script(name);
				if (script != null)
					AddScript(go, script, 2);
				return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// Fills the fields a saved prefab or scene sets (public or [SerializeField]) that are empty: a string with "", and
		// one that names an engine object with a blank one: a component the object or one above it carries (but a Transform,
		// which every object carries: a saved one is a part), else a component (with its view), Transform or GameObject on a
		// child object named after the field, else an asset of the field's type;
		// arrays and lists of them, and arrays and lists of values, are empty. The children's scripts are filled in turn, two levels down; the parts below
		// those are made blank, unfilled.
		internal static void Fill(Component script) { Fill(script, 2); }

		static void Fill(Component script, int depth)
		{
			if (depth < 0)
				return;
			for (Type t = script.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					Type ft = f.FieldType;
					// An array the script makes of a fixed length: its empty places hold parts, as the saved ones do.
					if (f.GetValue(script) is Array parts && (ft.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft.GetElementType())))
						for (int i = 0; i < parts.Length; i++)
							if (parts.GetValue(i) == null)
								parts.SetValue(Part(script, f.Name + i, ft.GetElementType(), depth), i);
					if (f.GetValue(script) != null)
						continue;
					// A saved string is never null.
					if (ft == typeof(string))
						f.SetValue(script, "");
					else if (ft.IsArray && (typeof(Object).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType().IsValueType))
						f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && (typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]) || ft.GetGenericArguments()[0].IsValueType))
						f.SetValue(script, Activator.CreateInstance(ft));
					else if (typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform) && Carried(script.transform, ft) != null)
						f.SetValue(script, Carried(script.transform, ft));
					else if (ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft))
						continue;
					// A Transform the code sets is still a saved part (HNScene.backButton, which PurchaseScene alone sets).
					else if (waking.Contains(ft) || ft != typeof(Transform) && SetByCode(f))
						continue;
					else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
						f.SetValue(script, Part(script, f.Name, ft, depth));
					else
						f.SetValue(script, Placeholder(f.Name, ft));
				}
		}

		// The component of the type that the object or one above it carries.
		static Component Carried(Transform t, Type type)
		{
			return t == null ? null : t.gameObject.Own(type) ?? Carried(t.parent, type);
		}

		// A blank child part of the script's object, named, as a GameObject, its Transform or carrying a component of the type.
		static object Part(Component script, string name, Type type, int depth)
		{
			GameObject child = new GameObject(name, script.gameObject.isAsset) { blank = true };
			child.transform.SetParent(script.transform, false);
			return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : AddScript(child, type, depth - 1);
		}

		// Adds a script with its view (the game's <script>ViewController, or its <script>Controller that is a view, where
		// there is one), both filled.
		static Component AddScript(GameObject go, Type script, int depth)
		{
			// As a saved object is read: both there and filled before their Awake.
			Type view = Script(script.Name + "ViewController") ?? View(Script(script.Name + "Controller"));
			Component[] added = (view != null ? new[] { script, view } : new[] { script }).Select(t => go.Attach((Component)Activator.CreateInstance(t, true), false)).ToArray();
			foreach (Component c in added)
			{
				c.fillOnWake = depth < 0;
				Fill(c, depth);
			}
			if (go.activeInHierarchy)
				foreach (Component c in added)
					c.Activate();
			return added[0];
		}

		// Whether the game's code sets the field to a value (outside a constructor, whose values the saved ones replace;
		// clearing it is no setting): such a reference is the code's, not the file's, and starts empty.
		static HashSet<FieldInfo> setByCode;

		static bool SetByCode(FieldInfo field)
		{
			if (setByCode == null)
			{
				setByCode = new HashSet<FieldInfo>();
				Dictionary<short, OpCode> codes = typeof(OpCodes).GetFields().Select(o => (OpCode)o.GetValue(null)).ToDictionary(o => o.Value);
				foreach (Type t in EngineHost.Assemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine")).SelectMany(Types))
					foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						byte[] il = m.GetMethodBody()?.GetILAsByteArray();
						OpCode op = OpCodes.Nop;
						for (int i = 0; il != null && !m.IsConstructor && i < il.Length;)
						{
							OpCode previous = op;
							op = codes[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
							i += op.Size;
							if (op == OpCodes.Stfld && previous != OpCodes.Ldnull)
								try
								{
									setByCode.Add(m.Module.ResolveField(BitConverter.ToInt32(il, i), t.IsGenericType ? t.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null));
								}
								catch (ArgumentException) { }
							i += op.OperandType == OperandType.InlineNone ? 0
								: op.OperandType == OperandType.ShortInlineBrTarget || op.OperandType == OperandType.ShortInlineI || op.OperandType == OperandType.ShortInlineVar ? 1
								: op.OperandType == OperandType.InlineVar ? 2
								: op.OperandType == OperandType.InlineI8 || op.OperandType == OperandType.InlineR ? 8
								: op.OperandType == OperandType.InlineSwitch ? 4 + 4 * BitConverter.ToInt32(il, i) : 4;
						}
					}
			}
			return setByCode.Contains(field);
		}

		// A blank part's script that wakes with fields still empty (a part made below the levels Fill goes down) gets
		// them filled then, but for parts carrying a script of a type that is waking up the chain, which stay empty.
		static readonly HashSet<Type> waking = new HashSet<Type>();

		internal static void FillOnWake(Component script)
		{
			script.fillOnWake = false;
			bool added = waking.Add(script.GetType());
			Fill(script, 0);
			if (added)
				waking.Remove(script.GetType());
		}

		// A blank component added to a blank part that lacks it (GameObject.GetComponent), filled as a prefab's script.
		internal static Component AddBlank(GameObject go, Type type) { return AddScript(go, type, 2); }

		// The type if it is a screen's view (the game's HNViewController or one derived from it).
		static Type View(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Name == "HNViewController")
					return type;
			return null;
		}

		static Type Script(string name)
		{
			if (scripts == null)
			{
				scripts = new Dictionary<string, Type>();
				foreach (Type t in EngineHost.Assemblies().SelectMany(Types))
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
