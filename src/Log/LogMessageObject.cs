namespace Vector.ODXStudio.Log
{
    /// <summary>
    /// A message to log, with its level and source.
    /// </summary>
    public class LogMessageObject
    {
        /// <summary>
        /// The levels of a log message
        /// </summary>
        public enum LogLevel
        {
            FATAL
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="level">The level</param>
        /// <param name="source">Where the message comes from, e.g. "Dir creation"</param>
        public LogMessageObject(string message, LogLevel level, string source)
        {
            Message = message;
            Level = level;
            Source = source;
        }

        /// <summary>
        /// The message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The level
        /// </summary>
        public LogLevel Level { get; private set; }

        /// <summary>
        /// Where the message comes from
        /// </summary>
        public string Source { get; private set; }
    }
}
