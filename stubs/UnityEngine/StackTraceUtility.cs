// Stand-in for UnityEngine.StackTraceUtility: the current call stack as text.
namespace UnityEngine
{
	public static class StackTraceUtility
	{
		// The stack of the caller (this method's own frame left out), one frame per line.
		public static string ExtractStackTrace()
		{
			return new System.Diagnostics.StackTrace(1, true).ToString();
		}
	}
}
