// Stand-in for UnityEngine.Debug: the engine's log, written to standard output, each line also told to the host
// (EngineHost.Logged).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write("" + message); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
		// The context object only points the editor at the sender; the message is logged as above.
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Write("Error: " + message); }
	}
}
