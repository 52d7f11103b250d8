// Stand-in for UnityEngine.Debug: the engine's log, written to standard output.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
		// The context object only points the editor at the sender; the message is logged as above.
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
	}
}
