namespace jalneLio.Common.Logging
{
    /// <summary>
    /// What <see cref="ILog.IfInfo"/> hands out: the info members of a logger whose info level is on.
    /// </summary>
    public interface ILogInfo
    {
        void Info(object message);
        void InfoFormat(string format, params object[] args);
    }

    /// <summary>
    /// What <see cref="ILog.IfDebug"/> hands out: the debug members of a logger whose debug level is on.
    /// </summary>
    public interface ILogDebug
    {
        void Debug(object message);
        void DebugFormat(string format, params object[] args);
    }
}
