// Stands in for UnityEngine.Debug and LogType: each line goes to the console as it happens, errors
// and logged exceptions are also kept in Engine.Errors, and Application.logMessageReceived hears all.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Engine.Log(LogType.Log, Text(message));
        }

        public static void LogError(object message)
        {
            Engine.Log(LogType.Error, Text(message));
        }

        /// <summary>Logs "ExceptionType: message" as an error, as Unity's console shows it.</summary>
        public static void LogException(Exception exception)
        {
            Engine.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message);
        }
    }
}
