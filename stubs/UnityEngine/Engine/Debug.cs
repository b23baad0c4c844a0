// Stand-in for the Unity engine: UnityEngine.Debug (writes to standard error).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints to standard error, not Unity's console; LogException is internal.
    /// </summary>
    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.Error.WriteLine(_message);
        }

        public static void LogWarning(object _message)
        {
            Console.Error.WriteLine("Warning: " + _message);
        }

        public static void LogError(object _message)
        {
            Console.Error.WriteLine("Error: " + _message);
        }

        internal static void LogException(Exception _exception)
        {
            Console.Error.WriteLine("Exception: " + _exception);
        }
    }
}
