// Stand-in for UnityEngine.AsyncOperation: a background operation (a level load, an unload) a coroutine can wait for.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation Complete()
		{
			isDone = true;
			return this;
		}
	}
}
