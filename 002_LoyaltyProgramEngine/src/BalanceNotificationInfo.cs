/*
 * Immutable record of which channels a balance notification uses, SMS or push.
 */
namespace LoyaltyProgramEngine
{
	public class BalanceNotificationInfo
	{
		public bool IsSendSms { get; }
		public bool IsSendPush { get; }
		/// <summary>
		/// Null means no endpoint; the constructor does not tie it to IsSendPush.
		/// </summary>
		public System.Guid? PushEndpointId { get; }

		public BalanceNotificationInfo(bool isSendSms, bool isSendPush, System.Guid? pushEndpointId)
		{
			IsSendSms = isSendSms;
			IsSendPush = isSendPush;
			PushEndpointId = pushEndpointId;
		}
	}
}
