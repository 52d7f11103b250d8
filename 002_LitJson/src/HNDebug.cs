/*
 * The game's logger: hands each message on to the engine's log.
 */
using UnityEngine;

public static class HNDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
