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
            return new ConsoleLog(type.FullName);
        }

        private sealed class ConsoleLog : ILog
        {
            private readonly string name;

            public ConsoleLog(string name)
            {
                this.name = name;
            }

            public void Info(object message)
            {
                Write("INFO", message);
            }

            private void Write(string level, object message)
            {
                Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {name} - {message}");
            }
        }
    }
}
