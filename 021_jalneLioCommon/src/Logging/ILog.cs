/*
 * The logging contract returned by DaldeZaLogManager.GetLogger: four levels, each with a plain
 * form, a form with an exception and a format form.
 */
using System;

namespace jalneLio.Common.Logging
{
    public interface ILog
    {
        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void WarnFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
        /// <summary>
        /// Settable, so a holder can switch info output off at run time; the console logger's
        /// IfInfo then returns null.
        /// </summary>
        bool IsInfoEnabled { get; set; }
        /// <summary>The logger when info is enabled, else null: <c>log.IfInfo?.Info(...)</c>.</summary>
        ILogInfo IfInfo { get; }
        /// <summary>The logger when debug is enabled, else null.</summary>
        ILogDebug IfDebug { get; }
    }
}
