/*
 * Notification and push settings shared by several actions, with string keys for their fields and
 * DoNotSent instances that switch both channels off.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Actions
{
	public partial class SendNotificationsSettings
	{
		public const string UseCustomSmsKey = "UseCustomSms";
		public const string UseCustomNotificationKey = "UseCustomNotification";
		public const string SmsTextKey = "SmsText";
		public const string WalletNotificationTypeKey = "WalletNotificationType";

		/// <summary>
		/// Used by the DoNotSent initializer below; it delegates to the two-argument constructor
		/// with both arguments null.
		/// </summary>
		public SendNotificationsSettings() : this(null, null)
		{
		}

		public bool UseCustomNotification { get; set; }

		public WalletNotificationType WalletNotificationType { get; set; }

		public string Text { get; set; }

		[JsonIgnore]
		public bool CanSendCustomSms => WalletNotificationType.IsSendSms() && !string.IsNullOrEmpty(Text);

		/// <summary>
		/// ResetBalanceAction uses this as its fallback when its settings have no notifications.
		/// </summary>
		public static readonly SendNotificationsSettings DoNotSent = new SendNotificationsSettings
		{
			UseCustomNotification = false,
			WalletNotificationType = WalletNotificationType.NoNotification,
			Text = null
		};
	}

	public partial class SendPushSettings
	{
		public const string UseCustomPushKey = "UseCustomPushKey";

		public const string SubscriptionIdKey = "SubscriptionId";

		public const string PushTextKey = "PushText";

		public SendPushSettings() : this(null, null)
		{
		}

		public bool UseCustom { get; set; }

		public Guid? SubscriptionId { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// A custom push needs both the UseCustom flag and non-empty text.
		/// </summary>
		public bool CanSendCustom => UseCustom && !string.IsNullOrEmpty(Text);

		public static readonly SendPushSettings DoNotSent = new SendPushSettings
		{
			UseCustom = false,
			Text = null,
			SubscriptionId = null
		};
	}
}
