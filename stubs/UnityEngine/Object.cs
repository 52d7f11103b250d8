// Stand-in for UnityEngine.Object: base of every engine object. A destroyed object equals null, as in Unity;
// Destroy takes effect at the end of the frame, Instantiate clones objects and whole GameObject hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				obj.DestroyNow();
		}

		// Marks the object destroyed; GameObject and Component add their callbacks.
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, t =>
			{
				t.position = position;
				t.rotation = rotation;
			});
		}

		static Object Clone(Object original, Action<Transform> place)
		{
			if (original is GameObject go)
				return go.Clone(place);
			if (original is Component c)
				return c.gameObject.Clone(place).components[c.gameObject.components.IndexOf(c)];
			Object copy = original.CloneAsset();
			copy.id = ++nextId;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// A copy of an asset for Instantiate; assets holding collections copy them.
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		// Copies a component's state onto its clone the way Unity serializes it: the engine's own fields unless
		// [NonSerialized], the game's public and [SerializeField] fields; arrays and lists are copied, and references
		// to objects of the cloned hierarchy go to their clones.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return o && map.TryGetValue(o, out Object clone) ? clone : value;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
