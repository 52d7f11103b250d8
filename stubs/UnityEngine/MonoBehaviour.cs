// Stand-in for UnityEngine.MonoBehaviour: base of the game's scripts. The player loop (EngineHost) calls their
// Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by reflection, and steps their coroutines
// and invokes on game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnableSent, started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		internal override void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				EngineHost.behaviours.Add(this);
				if (fillOnWake)
					Resources.FillOnWake(this);
				EngineHost.Call(this, "Awake", null);
			}
			if (enabled && !onEnableSent && !destroyed && gameObject.activeInHierarchy)
			{
				onEnableSent = true;
				EngineHost.Call(this, "OnEnable", null);
			}
		}

		internal override void Deactivate()
		{
			// Coroutines and invokes stay registered here, while Unity stops coroutines when the
			// game object is deactivated.
			if (onEnableSent)
			{
				onEnableSent = false;
				EngineHost.Call(this, "OnDisable", null);
			}
		}

		internal override void Destroyed()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (awoken)
				EngineHost.Call(this, "OnDestroy", null);
			EngineHost.behaviours.Remove(this);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object routine = EngineHost.Invoke(this, methodName, value, out bool found);
			if (!found)
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return routine is IEnumerator e ? Run(e, methodName) : null;
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			coroutines.Add(c);
			EngineHost.coroutines.Add(c);
			c.Step(false);
			return c;
		}

		public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }

		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.FindAll(match))
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => (object)i.target == this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => (object)i.target == this && i.method == methodName); }

		public bool IsInvoking() { return EngineHost.invokes.Exists(i => (object)i.target == this); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => (object)i.target == this && i.method == methodName); }
	}
}
