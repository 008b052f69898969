// Stand-in for the Unity engine: UnityEngine.Debug (log messages written to standard output).
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Log("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }
}
