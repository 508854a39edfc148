namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Whether the host works without its loyalty server, so payments fall under the offline limits.
	/// </summary>
	public class OfflineStatus
	{
		public OfflineStatus(bool isOffline)
		{
			IsOffline = isOffline;
		}

		public bool IsOffline { get; }

		public override string ToString() => IsOffline ? "offline" : "online";
	}
}
