// Stand-in for UnityEngine.Coroutine: a running coroutine of a MonoBehaviour, stepped once a frame by the player loop;
// yielding one from another coroutine waits until it has finished.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		object waitingFor;
		float resumeAt;
		int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		// Runs the coroutine up to its next yield if what it waits for is there; endOfFrame tells the phase of the loop.
		internal void Step(bool endOfFrame)
		{
			if (done || steppedFrame == Time.frameCount || (waitingFor is WaitForEndOfFrame) != endOfFrame || !Ready())
				return;
			steppedFrame = Time.frameCount;
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
				return;
			}
			waitingFor = routine.Current;
			if (waitingFor is WaitForSeconds w)
				resumeAt = Time.time + w.seconds;
			else if (waitingFor is IEnumerator nested)
				waitingFor = owner.StartCoroutine(nested);
		}

		bool Ready()
		{
			switch (waitingFor)
			{
				case WaitForSeconds _: return Time.time >= resumeAt;
				case Coroutine c: return c.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
	}
}
