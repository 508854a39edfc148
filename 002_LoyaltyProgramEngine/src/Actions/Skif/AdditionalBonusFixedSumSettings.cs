/*
 * Settings of an action that tops up the guest's wallet by a fixed sum, with default cheque, SMS
 * and push texts taken from the resources when it is built.
 */
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions.Skif
{
	public sealed class AdditionalBonusFixedSumSettings : IActionConditionSettings, ISendNotificationSettings
	{
		public AdditionalBonusFixedSumSettings()
		{
			ChequeText = Resources.AdditionalBonusFixedSumActionDefaultCheque;
			Notifications = new SendNotificationsSettings(null, Resources.RefillWalletActionDefaultSms);
			// Push starts with the same default text as the SMS, so Notifications must be set
			// before this line.
			Push = new SendPushSettings(null, Notifications.Text);
		}

		/// <summary>
		/// The sum put into the wallet each time the campaign's conditions allow.
		/// </summary>
		public decimal BonusValue { get; set; }

		public string ChequeText { get; set; }

		public int? MaxSupplementsPerDay { get; set; }

		public Conditions.AffectedGuest AffectedGuest { get; set; }

		public SendNotificationsSettings Notifications { get; set; }

		public SendPushSettings Push { get; set; }

		public override string ToString() => $"+{BonusValue}";
	}
}
