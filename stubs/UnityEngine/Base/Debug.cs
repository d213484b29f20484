// Stand-in for the Unity engine (UnityEngine): Debug (all to Console.Out, "[Warning]"/"[Error]" prefixes).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        static void Write(LogType type, string text)
        {
            string prefix = type == LogType.Log ? null : type == LogType.Warning ? "[Warning]" : "[Error]";
            Console.Out.WriteLine(prefix == null ? text : prefix + " " + text);
            // Handlers always get an empty stack trace here, while Unity passes the call stack as
            // its stack trace settings allow.
            Application.RaiseLog(text, "", type);
        }

        public static void Log(object message) => Write(LogType.Log, Text(message));
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message));
        public static void LogError(object message) => Write(LogType.Error, Text(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, Text(exception));
    }
}
