// Stand-in for Unity's Debug (plain engine stand-in: renders nothing; logs go to the console).
using System;

namespace UnityEngine
{
    /// <summary>Logging to the console.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("[Exception] " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
