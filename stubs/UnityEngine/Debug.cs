// Stands in for UnityEngine.Debug: the log, handed to Application.logMessageReceived (the host shows it) or the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            var e = message as Exception;
            string text = message == null ? "Null" : e != null ? e.GetType().FullName + ": " + e.Message : message.ToString();
            if (!Application.RaiseLog(text, e != null ? e.StackTrace ?? "" : "", type))
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (e != null ? "\n" + e.StackTrace : ""));
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored in this stub; Unity links the message to that object in
        /// the Console.
        /// </summary>
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }
}
