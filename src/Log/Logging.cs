using System.Diagnostics;

namespace Vector.ODXStudio.Log
{
    /// <summary>
    /// Writes log messages to the trace listeners.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Writes the message as one line: level, source and message.
        /// </summary>
        public static void LogMessage(LogMessageObject logMessage)
        {
            Trace.WriteLine(string.Format("{0} [{1}] {2}", logMessage.Level, logMessage.Source, logMessage.Message));
        }
    }
}
