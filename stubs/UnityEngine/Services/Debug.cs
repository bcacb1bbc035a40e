// Stand-in for UnityEngine's Debug (outside code, not rebuilt): prints to the console and raises
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        // Pauses the editor; nothing to pause here.
        public static void Break() { }

        static void Write(LogType type, object message)
            => Application.Raise(message == null ? "Null" : message.ToString(), type == LogType.Log || type == LogType.Warning ? "" : Environment.StackTrace, type);
    }
}
