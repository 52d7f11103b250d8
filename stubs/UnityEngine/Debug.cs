// Stand-in for UnityEngine.Debug: the engine's log, written to standard output, each line also told to the host
// (EngineHost.Logged); an exception the engine caught goes to the game's log callback too.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write("" + message); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
		// The context object only points the editor at the sender; the message is logged as above.
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Write("Error: " + message); }
		// An exception the engine caught: logged, and told to the log callback (Application.RegisterLogCallback).
		internal static void LogException(System.Exception e) { LogError(e); Application.Logged(e); }
	}
}
