/*
 * Holds the settings for a scheduled balance recharge: the amount, the hour to run, a retry
 * period, a UI offset, whether to zero the balance first, and notification and push settings. The
 * parameterless constructor leaves Sum null.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System;
	using jalneLio.Common;

	public class CorporateNutritionAutorechargeBalanceSettings : IActionConditionSettings, ISendNotificationSettings
	{
		public CorporateNutritionAutorechargeBalanceSettings()
		{
		}

		public CorporateNutritionAutorechargeBalanceSettings(decimal? sum, bool isNullifyBalanceBeforeAutorecharge, int hourOfRecharge, int? retryPeriod, int? uiOffsetHours,
			SendNotificationsSettings notifications = null, SendPushSettings push = null)
		{
			IsNullifyBalanceBeforeAutorecharge = isNullifyBalanceBeforeAutorecharge;

			// A null, zero or negative sum, such as -5, throws ArgumentOutOfRangeException. The
			// hour, retry period and offset are stored without range checks.
			if (sum == null || sum <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(sum), sum, "Sum can't be less or equal zero.");
			}
			Sum = sum;

			HourOfRecharge = hourOfRecharge;
			RetryPeriod = retryPeriod;
			UiOffsetHours = uiOffsetHours;
			Notifications = notifications;
			Push = push;
		}

		public bool IsNullifyBalanceBeforeAutorecharge { get; set; }

		public decimal? Sum { get; set; }

		public int HourOfRecharge { get; set; }

		public int? RetryPeriod { get; set; }

		public int? UiOffsetHours { get; set; }

		public SendNotificationsSettings Notifications { get; set; }
		public SendPushSettings Push { get; set; }
	}
}
