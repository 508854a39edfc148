/*
 * Settings for certificate payments. The day, week and month limits, minus balance and exchange
 * rate are fixed: their getters return null, false or 1 and their setters discard the value, so a
 * deserialized value never takes effect. Notifications falls back to Sms while no Notifications
 * value is set, so settings that carry only Sms still yield notification text.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using LoyaltyProgramEngine.Properties;

	public sealed class CertificatePaymentActionSettings : IPaymentActionSettings
	{
		private SendNotificationsSettings notifications;

	    public CertificatePaymentActionSettings()
	    {
	        // MaskItems starts as an empty list and the cheque text starts as the resource
	        // default.
	        MaskItems = new List<WildcardItem>();

	        ChequeText = Resources.PaymentActionDefaultCheque;
	    }

        #region IPaymentActionSettings

	    public decimal? DayLimit
	    {
	        get => null;
	        set { }
	    }

	    public decimal? WeekLimit
	    {
	        get => null;
	        set { }
	    }

	    public decimal? MonthLimit
	    {
	        get => null;
	        set { }
	    }

	    public bool AllowMinusBalance
	    {
	        get => false;
	        set { }
	    }

	    public List<WildcardItem> MaskItems { get; set; }

	    public WhatToPay WhatToPay { get; set; }

	    public string ChequeText { get; set; }

	    public bool NeedVerifyGuest { get; set; }

		[Obsolete]
		[JsonProperty("Sms")]
		public SendNotificationsSettings Sms { get; set; }

		[JsonProperty("Notifications")]
		public SendNotificationsSettings Notifications
		{
			// Once a non-null value is assigned, for example from JSON, Sms is ignored. Assigning
			// null brings the fallback back.
			get { return notifications ?? Sms; }
			set { notifications = value; }
		}

		[JsonProperty("Push")]
		public SendPushSettings Push { get; set; }

		public decimal? PaymentLimitPercent { get; set; }
	    public decimal ChequeSumOnFullPayment { get; set; }

        # endregion

	    public int ExchangeRate { get => 1; set { } }

        public override string ToString()
        {
            return $"WhatToPay={WhatToPay}";
        }
    }
}
