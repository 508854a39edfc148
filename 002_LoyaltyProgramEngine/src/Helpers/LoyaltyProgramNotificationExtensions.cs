/*
 * Extension checks on notification settings. They return false when the Notifications or Push
 * section is null, and otherwise return that section's custom-sending flag.
 */
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Helpers
{
	public static class LoyaltyProgramNotificationExtensions
	{
		public static bool CanSendCustomNotification(this ISendNotificationSettings notificationSettings)
			=> notificationSettings.Notifications?.CanSendCustomSms ?? false;

		public static bool CanSendCustomPush(this ISendNotificationSettings notificationSettings)
			=> notificationSettings.Push?.CanSendCustom ?? false;
	}
}
