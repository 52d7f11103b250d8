// Stand-in for UnityEngine.AsyncOperation: a background operation (a level load, an unload) a coroutine can wait for.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }

		internal AsyncOperation Complete()
		{
			isDone = true;
			return this;
		}
	}
}
