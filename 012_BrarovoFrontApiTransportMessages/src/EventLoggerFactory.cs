using iikoTransport.Logging;
using iikoTransport.Logging.Events;
using Brarovo.Front.Api.Transport.Infrastructure;
using System;

namespace Brarovo.Front.Api.Transport.MessagesQueue
{
    using iikoTransport.Logging;
    using iikoTransport.Logging.Events;
    using System;

    /// <summary>
    /// A factory for creation of <see cref="EventLogger"/>.
    /// </summary>
    public class EventLoggerFactory : IEventLoggerFactory
    {
        /// <summary>
        /// Events from every logger this factory creates go to this one shared structured log.
        /// </summary>
        private readonly IStructuredLog structuredLog;

        public EventLoggerFactory(IStructuredLog structuredLog)
        {
            this.structuredLog = structuredLog;
        }

        /// <summary>
        /// Creates new instance of <see cref="EventLogger"/>.
        /// </summary>
        /// <param name="area">Statistics category name.</param>
        /// <param name="eventName">Event name.</param>
        /// <param name="requestHost">Remote client hostname (device name).</param>
        /// <param name="correlationId">Message correlationId.</param>
        /// <returns>Prepared logger.</returns>
        public EventLogger Create(string area, string eventName, string requestHost, Guid correlationId)
        {
            // The terminal group name and id are read from the live config on each call, so a
            // config change affects loggers created afterwards but not ones already made.
            return new EventLogger(
                this.structuredLog,
                PluginContextEx.Config.TerminalGroup.Name,
                PluginContextEx.Config.TerminalGroup.Id,
                area,
                eventName,
                requestHost,
                correlationId,
                null);
        }

        /// <inheritdoc />
        public EventLogger Create(string requestHost, Guid correlationId)
        {
            // This overload ignores any area or event name and tags every event with the fixed
            // area "velvoBex". The constructor call here omits the event-name argument used in
            // the overload above.
            return new EventLogger(
                this.structuredLog,
                PluginContextEx.Config.TerminalGroup.Name,
                PluginContextEx.Config.TerminalGroup.Id,
                "velvoBex",
                requestHost,
                correlationId,
                null);
        }

        /// <inheritdoc />
        public EventLogger Create(
            string area,
            string eventName,
            string requestHost,
            Guid correlationId,
            Action<long> disposeHandler = null)
        {
            return new EventLogger(
                this.structuredLog,
                PluginContextEx.Config.TerminalGroup.Name,
                PluginContextEx.Config.TerminalGroup.Id,
                area,
                eventName,
                requestHost,
                correlationId,
                disposeHandler);
        }

        /// <inheritdoc />
        public EventLogger Create(
            string requestHost,
            Guid correlationId,
            Action<long> disposeHandler = null)
        {
            // Tags events with the fixed area "velvoBex", as the two-argument overload does.
            return new EventLogger(
                this.structuredLog,
                PluginContextEx.Config.TerminalGroup.Name,
                PluginContextEx.Config.TerminalGroup.Id,
                "velvoBex",
                requestHost,
                correlationId,
                disposeHandler);
        }
    }
}
