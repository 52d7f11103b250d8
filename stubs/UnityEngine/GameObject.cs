// Stand-in for UnityEngine.GameObject: an object in the scene with its components and its place in the Transform tree.
// AddComponent runs Awake and OnEnable, activation runs OnEnable/OnDisable, messages go to methods by reflection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keepOnLoad;
		// A blank part of a level or prefab, which are not here: it holds what the game looks up in it (a component by
		// type, a child by name), made blank on first use, as the saved level or prefab would hold it.
		internal bool blank;
		bool selfActive = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			if (!asset)
				EngineHost.objects.Add(this);
			transform = new Transform { go = this };
			components.Add(transform);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get { return selfActive && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (value == selfActive)
				return;
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy)
				transform.HierarchyActiveChanged(!was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			return Attach((Component)Activator.CreateInstance(componentType, true));
		}

		internal Component Attach(Component c, bool activate = true)
		{
			c.go = this;
			components.Add(c);
			if (activate && activeInHierarchy)
				c.Activate();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return Own(type) ?? Blank(type); }

		internal Component Own(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		// On a blank part, a component it lacks: a blank one of the type (the engine's colliders and renderers as boxes
		// and meshes), filled like a prefab's.
		Component Blank(Type type)
		{
			if (!blank || destroyed)
				return null;
			if (type == typeof(Collider) || type == typeof(Renderer))
				type = type == typeof(Collider) ? typeof(BoxCollider) : typeof(MeshRenderer);
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
				return null;
			return Resources.AddBlank(this, type);
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault() ?? Blank(type); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}

		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy && !isAsset)
				return;
			found.AddRange(components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, default(SendMessageOptions)); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, default(SendMessageOptions)); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, default(SendMessageOptions)); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, default(SendMessageOptions)); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(GetComponentsInChildren<Transform>().Select(t => t.gameObject), methodName, value, options);
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, default(SendMessageOptions)); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent)
				chain.Add(t.gameObject);
			Deliver(chain, methodName, value, options);
		}

		void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb && EngineHost.Call(mb, methodName, value))
						received = true;
			if (!received && options == default(SendMessageOptions))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An object that is not there is a blank part of the level, but for a level's root object, which is there only
		// while its level is loaded.
		public static GameObject Find(string name)
		{
			GameObject found = Search(name);
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			if (found != null || EngineHost.IsLevelRoot(parts[0]))
				return found;
			GameObject part = new GameObject(parts[0]) { blank = true };
			return parts.Length > 1 ? part.transform.Find(parts[1]).gameObject : part;
		}

		static GameObject Search(string name)
		{
			if (!name.Contains("/"))
				return EngineHost.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
			// A path: from an object named by its first part (a root one if the path starts with '/').
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (go.name == parts[0] && (!rooted || go.transform.parent == null) && go.activeInHierarchy)
				{
					Transform found = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (found != null && found.gameObject.activeInHierarchy)
						return found.gameObject;
				}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// When no active object has the tag, this stub makes a blank object with that tag.
			// Unity gives null in that case.
			return FindGameObjectsWithTag(tag).FirstOrDefault() ?? new GameObject(tag) { blank = true, tag = tag };
		}

		/// <summary>
		/// A tag that the project does not define gives an empty array here, where Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// The mesh here is empty. Unity's plane primitive comes with its vertices and
			// triangles already built.
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
			go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshCollider>();
			return go;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			// As Unity does, the object's own OnDestroy comes first, its children still there.
			foreach (Component c in components.ToArray())
				if (c != transform)
					c.DestroyNow();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyNow();
			if (transform.parent != null)
				transform.parent.children.Remove(transform);
			EngineHost.objects.Remove(this);
			transform.destroyed = destroyed = true;
		}

		// Clones this object and its children with their components; Awake runs once the whole copy is built and placed.
		internal GameObject Clone(Action<Transform> place)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(map, null);
			copy.name = name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, pair.Value, map);
			place?.Invoke(copy.transform);
			if (copy.activeInHierarchy)
				copy.transform.HierarchyActiveChanged(true);
			return copy;
		}

		GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(name, true) { tag = tag, layer = layer, selfActive = selfActive, blank = blank };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.go = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			copy.isAsset = false;
			EngineHost.objects.Add(copy);
			if (parent != null)
				copy.transform.SetParent(parent, false);
			foreach (Transform child in transform.children)
				child.gameObject.CloneTree(map, copy.transform);
			return copy;
		}
	}
}
