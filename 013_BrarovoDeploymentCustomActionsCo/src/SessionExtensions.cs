/*
 * Routes System.Diagnostics trace output into the Windows Installer session log. The listener is
 * registered in the global Trace.Listeners collection, so every Trace call in the process is
 * logged to this session while the listener is attached. Each write, whatever overload is used,
 * ends in one session.Log call that carries the listener name as a prefix.
 */
using System;
using System.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;

namespace Brarovo.Deployment.CustomActions.Common
{
    static class SessionExtensions
    {
        /// <summary>
        /// Sends trace output to the session log, each line prefixed with the action's name, until
        /// the returned object is disposed.
        /// </summary>
        public static IDisposable AttachCustomActionTracing(this Session session, string name)
        {
            var listener = new SessionTraceListener(session, name);
            // The listener is both the registered object and the returned IDisposable, so
            // disposing it detaches it.
            Trace.Listeners.Add(listener);
            return listener;
        }

        private sealed class SessionTraceListener : TraceListener
        {
            private readonly Session session;

            public SessionTraceListener(Session session, string name) : base(name)
            {
                this.session = session;
            }

            public override void Write(string message)
            {
                // Partial writes are not buffered; each fragment becomes its own log entry.
                WriteLine(message);
            }

            public override void WriteLine(string message)
            {
                session.Log(Name + ": " + message);
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                WriteLine(message);
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
            {
                // With null args the format string is logged as is, so braces in it are not parsed
                // as placeholders.
                WriteLine(args == null ? format : string.Format(format, args));
            }

            protected override void Dispose(bool disposing)
            {
                // Removing the listener first stops further trace calls from reaching a session
                // that is being released.
                Trace.Listeners.Remove(this);
                base.Dispose(disposing);
            }
        }
    }
}
