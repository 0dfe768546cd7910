// Stands in for Unity's UnityEngine.Debug: log lines go to the console and to the log callbacks (Application.RegisterLogCallback).
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message?.ToString() ?? "Null", "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString() ?? "Null", Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }
}
