// Stand-in for UnityEngine.Component: a part of a GameObject; reaches its object, its siblings and messages.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		// A blank part's script made below the levels Resources.Fill goes down: its fields are filled when it wakes.
		internal bool fillOnWake;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public GUIText guiText { get { return go.guiText; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Called when the object becomes active in the hierarchy (or the component is added to an active object), and back.
		internal virtual void Activate() { }
		internal virtual void Deactivate() { }

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (go.activeInHierarchy)
				Deactivate();
			Destroyed();
			destroyed = true;
			if (!go.destroyed)
				go.components.Remove(this);
		}

		// Called once when the component is destroyed, after Deactivate.
		internal virtual void Destroyed() { }

		// Called each frame for the components registered in EngineHost.ticking (animations, sounds, particles).
		internal virtual void Tick(float deltaTime) { }
	}
}
