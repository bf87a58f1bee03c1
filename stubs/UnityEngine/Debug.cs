// Stand-in for Unity's UnityEngine.Debug (engine not available here): the log goes to the console, errors to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }

        internal static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
