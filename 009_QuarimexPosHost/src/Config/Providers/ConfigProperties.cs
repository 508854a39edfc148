/*
 * Holds string constants naming configuration keys, so callers share one spelling of each key
 * instead of repeating literals. They fall into database keys under a "db." prefix, message-broker
 * keys under RabbitMq prefixes, and timing, synchronization, cache, fragmentation, token and
 * tracing keys. Only names live here; values come from the config file.
 */
namespace Quarimex.Pos.Host.Config.Providers
{
	public class ConfigProperties
	{
		public const string ConnectionString = "db.connection_string";
		/// <summary>
		/// Same text as ConnectionString with ".master" appended, naming a second connection
		/// string.
		/// </summary>
		public const string ConnectionStringMaster = "db.connection_string.master";
		public const string CommandTimeout = "db.command_timeout";
		/// <summary>
		/// The key name itself carries the unit, megabytes.
		/// </summary>
		public const string MemoryLimit = "db.memoryLimitMb";
        public const string DBType = "db.type";
		public const string DBFolder = "db.liteDbFolderName";

		/// <summary>
		/// Broker keys mix "RabbitMq" and "RabbitMQ" casing; each constant must match the config
		/// file's spelling as written.
		/// </summary>
		public const string RmqUri = "RabbitMqUri";
		public const string RmqConnectionTimeout = "RabbitMqConnectionTimeout";
		public const string RmqNetworkRecoveryInterval = "RabbitMqNetworkRecoveryInterval";
		public const string RmqUseBackgroundThreadsForIo = "RabbitMqUseBackgroundThreadsForIO";
		public const string RmqContinuationTimeout = "RabbitMqContinuationTimeout";
		public const string RmqPersistentChannelsQuantity = "RabbitMQPersistentChannelsQuantity";
		public const string RmqOperationsLoggingEnabled = "RabbitMQOperationsLoggingEnabled";
		public const string RmqListenerSelfCheckIntervalMs = "RabbitMqListenerSelfCheckIntervalMs";
		public const string RmqDefaultPort = "RabbitMqDefaultPort";
		public const string RmqDefaultProtocol = "RabbitMqDefaultProtocol";
		public const string SynchronizeTimeout = "SynchronizeTimeout";
		public const string SynchronizeTtl = "SynchronizeTtl";
		public const string SingleGuestSynchronizeTtl = "SingleGuestSynchronizeTtl";
		public const string TimeSynchronizeTimeout = "TimeSynchronizeTimeout";
		public const string GuestsBatchSize = "GuestsBatchSize";
		public const string OfflineThreshold = "OfflineThreshold";
		public const string CacheTtl = "CacheTtl";
		public const string SentDataExpirationPeriod = "SentDataExpirationPeriod";
		public const string TroubleshooterPipeName = "troubleshooterPipeName";
		public const string LockRazorEngineUsage = "LockRazorEngineUsage";
		public const string OfflinePeriod = "OfflinePeriod";
		public const string FragmentationMinThreshold = "FragmentationMinThreshold";
		public const string FragmentationRebuildThreshold = "FragmentationRebuildThreshold";
		/// <summary>
		/// Names only the keys for the token password and salt; no secret value is stored in this
		/// class.
		/// </summary>
		public const string AccessTokenPassword = "AccessTokenPassword";
		public const string AccessTokenSalt = "AccessTokenSalt";
		public const string IsLoyaltyTraceEnabled = "IsLoyaltyTraceEnabled";
	}
}
