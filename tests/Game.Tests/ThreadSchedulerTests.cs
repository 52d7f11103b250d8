using System;
using System.IO;
using UnityEngine;
using Xunit;

// Calls queued for the main thread run in a later frame, unless taken back first.
public class ThreadSchedulerTests
{
	public class Target
	{
		public string got;

		public void Take(string value) { got = value; }
	}

	public ThreadSchedulerTests()
	{
		Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		EngineHost.Reset();
		ThreadSchedulerHook.Install();
		EngineHost.Step(0.02f);
	}

	[Fact]
	public void QueuedCallRunsInALaterFrame()
	{
		Target target = new Target();
		ThreadScheduler.CallInMainThread(target, "Take", new object[] { "hello" });
		Assert.Null(target.got);

		EngineHost.Step(0.02f);
		Assert.Equal("hello", target.got);
	}

	[Fact]
	public void RemovedCallDoesNotRun()
	{
		Target kept = new Target(), removed = new Target();
		ThreadScheduler.CallInMainThread(removed, "Take", new object[] { "no" });
		ThreadScheduler.CallInMainThread(kept, "Take", new object[] { "yes" });
		ThreadScheduler.RemoveInvocations(i => i.target == removed);

		EngineHost.Step(0.02f);
		Assert.Null(removed.got);
		Assert.Equal("yes", kept.got);
	}

	// The start-up marker is made on the main thread only: a socket thread's report after the saloon destroyed it makes no
	// GameObject (one made there races the main thread's walk of the objects).
	[Fact]
	public void ASocketThreadsProgressMakesNoMarker()
	{
		LoadingProgress.SetProgress(110);
		UnityEngine.Object.Destroy(LoadingProgress.instance.gameObject);
		EngineHost.Step(0.02f);
		System.Threading.Thread socketThread = new System.Threading.Thread(() => LoadingProgress.SetProgress(191));
		socketThread.Start();
		socketThread.Join();
		Assert.True(LoadingProgress.instance == null);
	}
}
