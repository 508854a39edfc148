/*
 * Fills four notification settings classes from a string dictionary. Each constructor first sets
 * the default text and returns early on a null dictionary. After that it overwrites a property
 * only for the keys that are present.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Actions
{
	// The constructors that read the notification settings from an action's key/value settings; a key
	// that is absent leaves the default (the given default text, no custom sending).

	public partial class SendNotificationsSettings
	{
		public SendNotificationsSettings(Dictionary<string, string> values, string defaultText)
		{
			Text = defaultText;
			if (values == null)
				return;
			// The notification key is tried first; the SMS key is read only when the notification
			// key is absent.
			if (values.TryGetValue(UseCustomNotificationKey, out var useCustom) || values.TryGetValue(UseCustomSmsKey, out useCustom))
				UseCustomNotification = bool.Parse(useCustom);
			if (values.TryGetValue(WalletNotificationTypeKey, out var type))
				WalletNotificationType = (WalletNotificationType)Enum.Parse(typeof(WalletNotificationType), type, true);
			if (values.TryGetValue(SmsTextKey, out var text))
				Text = text;
		}
	}

	public partial class SendPushSettings
	{
		public SendPushSettings(Dictionary<string, string> values, string defaultText)
		{
			Text = defaultText;
			if (values == null)
				return;
			if (values.TryGetValue(UseCustomPushKey, out var useCustom))
				UseCustom = bool.Parse(useCustom);
			// An empty subscription id is skipped rather than parsed; a malformed one makes
			// Guid.Parse throw.
			if (values.TryGetValue(SubscriptionIdKey, out var subscriptionId) && !string.IsNullOrEmpty(subscriptionId))
				SubscriptionId = Guid.Parse(subscriptionId);
			if (values.TryGetValue(PushTextKey, out var text))
				Text = text;
		}
	}

	public partial class SendSmsSettings
	{
		public SendSmsSettings(Dictionary<string, string> values, string defaultText)
		{
			Text = defaultText;
			if (values == null)
				return;
			// The SMS settings read their own flag key, with no fallback to another key.
			if (values.TryGetValue(UseCustomSmsKey, out var useCustom))
				UseCustom = bool.Parse(useCustom);
			if (values.TryGetValue(SmsTextKey, out var text))
				Text = text;
		}
	}

	public partial class SendNotificationSettings
	{
		public SendNotificationSettings(Dictionary<string, string> values, string defaultText)
		{
			Text = defaultText;
			if (values == null)
				return;
			// The flag maps to a type: true gives Sms, false gives NoNotification.
			if (values.TryGetValue(UseCustomNotificationKey, out var useCustom))
				CustomNotificationType = bool.Parse(useCustom) ? WalletNotificationType.Sms : WalletNotificationType.NoNotification;
			if (values.TryGetValue(CustomNotificationTextKey, out var text))
				Text = text;
		}
	}
}
