// Stand-in for the Advanced C# Messenger event bus: listeners are the repo's Callback delegates
// (002_LitJson/src/Callbacks.cs), kept per event name. Broadcast calls the listeners of that name
// and does nothing when there are none; a listener or broadcast whose argument types differ from
// the ones already used for that name throws. Nothing here clears listeners on a level load (the
// plug-in's helper object did that for events not marked permanent), so MarkAsPermanent only
// keeps the mark.
using System;
using System.Collections.Generic;

public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	static readonly HashSet<string> permanentMessages = new HashSet<string>();

	public static void MarkAsPermanent(string eventType)
	{
		permanentMessages.Add(eventType);
	}

	public static void AddListener(string eventType, Callback handler)
	{
		Add(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		Add(eventType, handler);
	}

	public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
	{
		Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Remove(eventType, handler);
	}

	public static void RemoveListener<T>(string eventType, Callback<T> handler)
	{
		Remove(eventType, handler);
	}

	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
	{
		Remove(eventType, handler);
	}

	public static void Broadcast(string eventType)
	{
		Callback callback = Listeners<Callback>(eventType);
		if (callback != null)
		{
			callback();
		}
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Callback<T> callback = Listeners<Callback<T>>(eventType);
		if (callback != null)
		{
			callback(arg1);
		}
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		Callback<T, U> callback = Listeners<Callback<T, U>>(eventType);
		if (callback != null)
		{
			callback(arg1, arg2);
		}
	}

	static void Add(string eventType, Delegate handler)
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = Delegate.Combine(listeners, handler);
	}

	static void Remove(string eventType, Delegate handler)
	{
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
		{
			return;
		}
		listeners = Delegate.Remove(listeners, handler);
		if (listeners == null)
		{
			eventTable.Remove(eventType);
		}
		else
		{
			eventTable[eventType] = listeners;
		}
	}

	static T Listeners<T>(string eventType) where T : class
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		if (listeners != null && !(listeners is T))
		{
			throw new InvalidOperationException("Messenger: " + eventType + " is broadcast with other arguments than its listeners take");
		}
		return listeners as T;
	}
}
