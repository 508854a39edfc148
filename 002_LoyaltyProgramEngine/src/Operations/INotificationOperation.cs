/*
 * A notification to a guest: a code, the guest id, the wallet notification type, the text and a
 * time-to-live as a TimeSpan.
 */
using System;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
	public interface INotificationOperation
	{
		string Code { get; }
		/// <summary>
		/// Unlike the discount operation's GuestId, this one is not nullable.
		/// </summary>
		Guid GuestId { get; }

		WalletNotificationType WalletNotificationType { get; }

		string NotificationText { get; }
		TimeSpan NotificationTtl { get; }
	}
}
