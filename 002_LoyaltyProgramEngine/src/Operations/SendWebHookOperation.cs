/*
 * An operation that sends a webhook text to a guest, with a time to live and an optional
 * subscription id. Its code is "SendPush", and its WalletNotificationType is always NotSpecified.
 */
using System;

using jalneLio.Common.Enums;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class SendWebHookOperation : BaseOperation, INotificationOperation
	{
		public SendWebHookOperation(
			Guid guestId,
			[CanBeNull] Guid? subscriptionId,
			string webHookText,
			TimeSpan webHookTtl,
			Guid actionId)
			: base(actionId)
		{
			GuestId = guestId;
			SubscriptionId = subscriptionId;
			NotificationText = webHookText;
			NotificationTtl = webHookTtl;
		}

		public override string Code => "SendPush";

		public Guid GuestId { get; }

		public string NotificationText { get; }

		public TimeSpan NotificationTtl { get; }

		/// <summary>
		/// Null means no subscription id was given.
		/// </summary>
		[CanBeNull]
		public Guid? SubscriptionId { get; }

		public WalletNotificationType WalletNotificationType => WalletNotificationType.NotSpecified;

		public override string ToString() => $"{base.ToString()}, send webhook to {GuestId}";
	}
}
