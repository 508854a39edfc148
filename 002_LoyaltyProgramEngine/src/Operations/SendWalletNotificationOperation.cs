/*
 * An operation that sends a text notification to a guest, with a type and a time to live. Its code
 * is "SendSms". The sms parameters are stored under the generic notification property names.
 */
using System;

using jalneLio.Common.Enums;

using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine.Operations
{
	/// <summary>
	/// The notification properties keep the parameter values unchanged, so smsText becomes
	/// NotificationText and smsTtl becomes NotificationTtl.
	/// </summary>
	public sealed class SendWalletNotificationOperation : BaseOperation, INotificationOperation
	{
		public SendWalletNotificationOperation(
			Guid guestId,
			WalletNotificationType walletNotificationType,
			string smsText,
			TimeSpan smsTtl,
			Guid actionId)
			: base(actionId)
		{
			GuestId = guestId;
			WalletNotificationType = walletNotificationType;
			NotificationText = smsText;
			NotificationTtl = smsTtl;
		}

		public override string Code => "SendSms";

		public Guid GuestId { get; }

		public WalletNotificationType WalletNotificationType { get; }

		public string NotificationText { get; }

		public TimeSpan NotificationTtl { get; }

		public override string ToString() => base.ToString() + ", send sms";
	}
}
