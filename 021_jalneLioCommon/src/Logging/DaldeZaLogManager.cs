/*
 * Hands out loggers that print each message to the standard error stream with a time, a level and
 * the type's full name. Each GetLogger call makes a new ConsoleLog; nothing is cached or shared.
 */
using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Hands out loggers named after their type; they write to the standard error stream.
    /// </summary>
    public static class DaldeZaLogManager
    {
        public static ILog GetLogger(Type type)
        {
            // Only the full name is kept, so a null type throws here.
            return new ConsoleLog(type.FullName);
        }

        private sealed class ConsoleLog : ILog, ILogInfo, ILogDebug
        {
            private readonly string name;

            public ConsoleLog(string name)
            {
                this.name = name;
            }

            public void Debug(object message) => Write("DEBUG", message, null);
            public void Debug(object message, Exception exception) => Write("DEBUG", message, exception);
            public void DebugFormat(string format, params object[] args) => Write("DEBUG", string.Format(format, args), null);
            public void Info(object message) => Write("INFO", message, null);
            public void Info(object message, Exception exception) => Write("INFO", message, exception);
            public void InfoFormat(string format, params object[] args) => Write("INFO", string.Format(format, args), null);
            public void Warn(object message) => Write("WARN", message, null);
            public void Warn(object message, Exception exception) => Write("WARN", message, exception);
            public void WarnFormat(string format, params object[] args) => Write("WARN", string.Format(format, args), null);
            public void Error(object message) => Write("ERROR", message, null);
            public void Error(object message, Exception exception) => Write("ERROR", message, exception);
            public void ErrorFormat(string format, params object[] args) => Write("ERROR", string.Format(format, args), null);
            public bool IsInfoEnabled { get; set; } = true;
            /// <summary>
            /// IsInfoEnabled defaults to true and is per instance; when false, IfInfo returns null,
            /// so a caller using ?. skips the call and the building of its arguments. IfDebug
            /// always returns this, and the plain methods write regardless of the flag.
            /// </summary>
            public ILogInfo IfInfo => IsInfoEnabled ? this : null;
            public ILogDebug IfDebug => this;

            private void Write(string level, object message, Exception exception)
            {
                // Local time, hours to milliseconds, no date. An exception goes on the next line
                // as its ToString text; a null message prints as empty.
                Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {name} - {message}{(exception == null ? "" : Environment.NewLine + exception)}");
            }
        }
    }
}
