// Stand-in for UnityEngine.Debug: writes the log to the console as the Unity player's log would, and
// raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Log text goes to the console and is passed on to Application's log event.
    /// </summary>
    public static class Debug
    {
        static void Write(string text, string stack, LogType type)
        {
            if (type == LogType.Log) Console.WriteLine(text);
            else if (type == LogType.Exception) Console.Error.WriteLine(text + "\n" + stack);
            else Console.Error.WriteLine("Error: " + text);
            Application.RaiseLog(text, stack ?? "", type);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogError(object message) => Write(message?.ToString() ?? "Null", Environment.StackTrace, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws a line in the scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
