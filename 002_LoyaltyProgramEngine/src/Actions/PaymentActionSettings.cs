/*
 * Settings for regular payment actions: day, week and month limits, minus-balance permission,
 * guest verification, item masks, what to pay, cheque and notification texts, and an exchange rate
 * that defaults to 1. The constructor fills in the default cheque and notification texts and seeds
 * the push text from the notification text. Notifications falls back to the Sms value while no
 * value is set, so older settings that hold only Sms still give a notification text.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using LoyaltyProgramEngine.Properties;
	using Newtonsoft.Json;

	public sealed class PaymentActionSettings : IPaymentActionSettings, ISendNotificationSettings
	{
		private SendNotificationsSettings notifications;
	    public int ExchangeRate { get; set; } = 1;

	    public PaymentActionSettings()
		{
			this.MaskItems = new List<WildcardItem>();
			this.ChequeText = Resources.PaymentActionDefaultCheque;
			// The order matters: Push reads Notifications.Text, so it must be set after
			// Notifications.
			this.Notifications = new SendNotificationsSettings(null, Resources.PaymentActionDefaultNotification);
			this.Push = new SendPushSettings(null, Notifications.Text);
		}

		[Obsolete("COR-674. Left for compatibility with old POS-servers. Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).")]
		public Guid? WalletId { get; set; }

		public decimal? DayLimit { get; set; }

		public decimal? WeekLimit { get; set; }

		public decimal? MonthLimit { get; set; }

		public bool AllowMinusBalance { get; set; }

		public bool NeedVerifyGuest { get; set; }

		public List<WildcardItem> MaskItems { get; set; }
		public WhatToPay WhatToPay { get; set; }

		public string ChequeText { get; set; }

		[Obsolete]
		[JsonProperty("Sms")]
		public SendNotificationsSettings Sms { get; set; }

		[JsonProperty("Notifications")]
		public SendNotificationsSettings Notifications
		{
			// Once a non-null value is assigned, Sms is ignored. Assigning null brings back the
			// fallback.
			get { return notifications ?? Sms; } 
			set { notifications = value; }
		}

		[JsonProperty("Push")]
		public SendPushSettings Push { get; set; }

		public decimal? PaymentLimitPercent { get; set; }
		public decimal ChequeSumOnFullPayment { get; set; }

		public override string ToString()
		{
			// Unset limits print as "null". Numbers use the current culture, so the decimal
			// separator follows the machine locale; for example, 1.5 may print as 1,5.
			return string.Format("Limit(D/W/M)={0}/{1}/{2}, AllowMinus={3}, WhatToPay={4}, NeedVerifyGuest={5}, ExchangeRate={6}",
				this.DayLimit?.ToString(CultureInfo.CurrentCulture) ?? "null",
				this.WeekLimit?.ToString(CultureInfo.CurrentCulture) ?? "null",
				this.MonthLimit?.ToString(CultureInfo.CurrentCulture) ?? "null",
				this.AllowMinusBalance,
				this.WhatToPay,
				this.NeedVerifyGuest,
				ExchangeRate);
		}
	}
}
