using System;
using System.Diagnostics;

namespace jalneLio.Common.Logging
{
    public static class LogSlowOperationExtensions
    {
        /// <summary>
        /// Runs the operation and returns its result; when it took longer than the threshold, writes a
        /// warning with the description (built only then) and the time taken.
        /// </summary>
        public static T LogSlowOperation<T>(this ILog log, Func<T> operation, Func<string> description, TimeSpan threshold)
        {
            var watch = Stopwatch.StartNew();
            var result = operation();
            watch.Stop();
            if (watch.Elapsed > threshold)
                log.WarnFormat("Slow operation ({0} ms, threshold {1} ms): {2}", (long)watch.Elapsed.TotalMilliseconds, (long)threshold.TotalMilliseconds, description());
            return result;
        }
    }
}
