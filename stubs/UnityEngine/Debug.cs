// Stand-in for the Unity engine (UnityEngine.Debug): logging printed as "log MESSAGE".
using System;

namespace UnityEngine
{
    /// <summary>
    /// Logging (Unity API). Every kind of message is printed through EngineStub.Print as "log " + message.
    /// </summary>
    public static class Debug
    {
        #region Members

        /// <summary>Prints "log MESSAGE".</summary>
        public static void Log(object message)
        {
            EngineStub.Print("log " + Text(message));
        }

        /// <summary>Prints "log MESSAGE".</summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        /// <summary>Prints "log MESSAGE".</summary>
        public static void LogWarning(object message, Object context)
        {
            Log(message);
        }

        /// <summary>Prints "log MESSAGE".</summary>
        public static void LogError(object message)
        {
            Log(message);
        }

        /// <summary>Prints "log MESSAGE".</summary>
        public static void LogError(object message, Object context)
        {
            Log(message);
        }

        /// <summary>Prints "log TYPE: MESSAGE at FIRST-STACK-LINE" on one line.</summary>
        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                string[] lines = exception.StackTrace.Split('\n');
                if (lines.Length > 0)
                    where = " " + lines[0].Trim();
            }
            Log(exception.GetType().Name + ": " + exception.Message + where);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        #endregion
    }
}
