using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// The forms of <see cref="ILog"/> calls that take the exception first.
    /// </summary>
    public static class LogExceptionFirstExtensions
    {
        public static void Warn(this ILog log, Exception exception, string message)
        {
            log.Warn(message, exception);
        }

        public static void ErrorFormat(this ILog log, Exception exception, string format, params object[] args)
        {
            log.Error(string.Format(format, args), exception);
        }
    }
}
