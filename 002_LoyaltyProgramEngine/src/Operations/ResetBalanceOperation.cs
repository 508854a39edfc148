/*
 * An operation that schedules a reset of a guest's wallet balance. It stores how many days ahead
 * and at what hour the reset happens, along with the wallet and guest ids. The notification and
 * push settings go to the base class, and none of the values are range-checked here.
 */
#region

using System;

using jalneLio.Common.Enums;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Helpers;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class ResetBalanceOperation : BaseOperationWithNotifications
	{
		public override string Code => "ResetBalance";

		public Guid WalletId { get; }

		public Guid GuestId { get; }

		public int HourOfReset { get; }

		public int DaysBeforeReset { get; }

		public ResetBalanceOperation(int daysBeforeReset,
			int hourOfReset,
			Guid walletId,
			Guid guestId,
			Guid actionId,
			bool sendCustomNotification,
			WalletNotificationType walletNotificationType,
			[CanBeNull] string walletNotificationText,
			bool sendCustomPush,
			[CanBeNull] string webHookText,
			 Guid? pushEndpointId)
			: base(actionId, sendCustomNotification, walletNotificationType,
				walletNotificationText, sendCustomPush, webHookText, pushEndpointId)
		{
			DaysBeforeReset = daysBeforeReset;
			HourOfReset = hourOfReset;
			WalletId = walletId;
			GuestId = guestId;
		}
	}
}
