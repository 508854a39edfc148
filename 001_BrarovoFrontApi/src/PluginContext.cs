using System;
using Brarovo.Front.Api.Attributes.JetBrains;
using jalneLio.Common.Logging;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// The host's services as a plugin sees them. The host fills it in the plugin's domain before
	/// it creates the plugin.
	/// </summary>
	[PublicAPI]
	public static class PluginContext
	{
		private static Action<string> shutdown;

		public static ILog Log { get; private set; }

		public static IOperationService Operations { get; private set; }

		public static INotificationService Notifications { get; private set; }

		public static IPluginIntegrationService Integration { get; private set; }

		/// <summary>
		/// Further host services by type (see <c>Extensions.ServiceProviderExtensions.GetService</c>).
		/// </summary>
		public static IServiceProvider Services { get; private set; }

		/// <summary>
		/// Called by the host: hands the plugin's domain the host's services and the way to ask the
		/// host to unload the plugin.
		/// </summary>
		public static void Initialize([NotNull] ILog log, [NotNull] IOperationService operations, [NotNull] INotificationService notifications,
			[NotNull] IPluginIntegrationService integration, [NotNull] IServiceProvider services, [NotNull] Action<string> shutdownRequest)
		{
			Log = log ?? throw new ArgumentNullException(nameof(log));
			Operations = operations ?? throw new ArgumentNullException(nameof(operations));
			Notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
			Integration = integration ?? throw new ArgumentNullException(nameof(integration));
			Services = services ?? throw new ArgumentNullException(nameof(services));
			shutdown = shutdownRequest ?? throw new ArgumentNullException(nameof(shutdownRequest));
		}

		/// <summary>
		/// Asks the host to stop and dispose this plugin; the reason (may be null) goes to the host's log.
		/// </summary>
		public static void Shutdown([CanBeNull] string reason)
		{
			shutdown(reason);
		}
	}
}
