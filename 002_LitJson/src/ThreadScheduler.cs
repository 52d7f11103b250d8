/*
 * Runs calls on the main thread: any thread queues a call (target, method name, arguments) with
 * CallInMainThread, and the main thread makes the queued calls by reflection, in order, in a
 * later frame (ThreadSchedulerHook runs the queue once a frame). RemoveInvocations takes back the
 * queued calls that match, even while the queue is being run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ThreadScheduler
{
	static readonly List<Invocation> queue = new List<Invocation>();

	public static void CallInMainThread(object target, string methodName, object[] parameters)
	{
		lock (queue)
		{
			queue.Add(new Invocation(target, methodName, parameters));
		}
	}

	public static void RemoveInvocations(Predicate<Invocation> match)
	{
		lock (queue)
		{
			queue.RemoveAll(match);
		}
	}

	// Makes the calls queued before this run; the calls they queue wait for the next one.
	public static void Run()
	{
		Invocation[] due;
		lock (queue)
		{
			due = queue.ToArray();
		}
		foreach (Invocation invocation in due)
		{
			lock (queue)
			{
				if (!queue.Remove(invocation))
				{
					continue;
				}
			}
			MethodInfo method = invocation.target.GetType().GetMethod(invocation.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method.Invoke(invocation.target, invocation.parameters);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
