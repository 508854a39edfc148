/*
 * Holds the string keys for action and condition settings as public constants, so code that reads
 * or writes a settings entry shares one spelling. Being const, each value is copied into every
 * assembly that uses it at compile time, so changing a value means rebuilding those callers too. A
 * constant's name and its string do not always match, so search by the string when tracing stored
 * data.
 */
namespace LoyaltyProgramEngine.Common
{
	public static class ActionConditionKeyValues
	{
		public const string ItemsKey                          = "Items";
		public const string OrderSumKey                       = "OrderSum";
		public const string OperationKey                      = "Operation";
		public const string MultiplicityKey                   = "Multiplicity";
		public const string DaysBeforeKey                     = "DaysBefore";
		public const string DaysAfterKey                      = "DaysAfter";
		public const string PresenceTypeKey                   = "PresenceType";
		public const string CertificateSeriesIdsKey           = "CertificateSeriesIds";
		public const string CouponSeriesIdsKey                = "CouponSeriesIds";
		public const string DeliveryTypeKey                   = "DeliveryType";
		public const string SourceMaskKey                     = "SourceMask";
		public const string MarketingSourceMaskKey            = "MarketingSourceMask";
		public const string RegionMaskKey                     = "RegionMask";
		public const string StreetMaskKey                     = "StreetMask";
		public const string CityMaskKey                       = "CityMask";
		public const string GuestCategoryIdsKey               = "GuestCategoryIds";
		public const string NumberOfDaysKey                   = "NumberOfDays";
		/// <summary>
		/// The stored string keeps the Key suffix here, unlike most neighbours such as CaptionKey,
		/// whose value is just Caption.
		/// </summary>
		public const string ManualConditionCaptionKey         = "ManualConditionCaptionKey";
		public const string MarketingCampaignIdsKey           = "MarketingCampaignIds";
		public const string VisitsNumberKey                   = "VisitsNumber";
		public const string ConditionTypeKey                  = "ConditionType";
		public const string PeriodKey                         = "Period";
		/// <summary>
		/// The value is PointOfSaleConditionKey, suffix included.
		/// </summary>
		public const string PointOfSaleConditionKey           = "PointOfSaleConditionKey";
		public const string ItemsCountKey                     = "ItemsCount";
		public const string ItemsCountConditionTypeKey        = "ItemsCountConditionType";
		/// <summary>
		/// SettingsModelKey maps to the plain string Settings and ModeModelKey to Mode; the word
		/// Model appears only in the names.
		/// </summary>
		public const string SettingsModelKey                  = "Settings";
		public const string ModeModelKey                      = "Mode";
		public const string DayOfMonthKey                     = "DayOfMonth";
		public const string AnnuallyDayKey                    = "AnnuallyDay";
		public const string AnnuallyMonthKey                  = "AnnuallyMonth";
		public const string WalletIdKey                       = "WalletId";
		public const string SumKey                            = "Sum";
		public const string BonusValueKey                     = "BonusValue";
		public const string ChequeTextKey                     = "ChequeText";
        public const string MaxSupplementsPerDayKey           = "MaxSupplementsPerDay";
        public const string AffectedGuestKey                  = "AffectedGuest";
        public const string ComboModelKey                     = "ComboModel";
        /// <summary>
        /// Named without the Key suffix, as are HourOfSetGuestCategory, HourOfRemoveGuestCategory,
        /// SendingHour, IgnoreFreeItems and the last seven constants; in each of these the value
        /// equals the name, and this one matches IComboActionSettings.IncludeModifiers.
        /// </summary>
        public const string IncludeModifiers                  = "IncludeModifiers";
        public const string IncreaseSumKey                    = "IncreaseSum";
        public const string DiscountSumKey                    = "DiscountSum";
        public const string ResetBalanceKey                   = "ResetBalance";
        public const string HourOfRechargeKey                 = "HourOfRecharge";
        public const string HourOfSetGuestCategory            = "HourOfSetGuestCategory";
        public const string HourOfRemoveGuestCategory         = "HourOfRemoveGuestCategory";
        public const string RetryPeriodKey                    = "RetryPeriod";
        /// <summary>
        /// The string is OverdraftSettingsContainer, which differs from the constant's name.
        /// </summary>
        public const string OverdraftSettingsKey              = "OverdraftSettingsContainer";
        /// <summary>
        /// DayLimitKey through ExchangeRateKey hold the same strings as the IPaymentActionSettings
        /// properties DayLimit to ExchangeRate, though in a different order; ChequeTextKey,
        /// NotificationsKey and PushKey likewise match ChequeText, Notifications and Push.
        /// </summary>
        public const string DayLimitKey                       = "DayLimit";
        public const string WeekLimitKey                      = "WeekLimit";
        public const string MonthLimitKey                     = "MonthLimit";
        public const string MaskItemsKey                      = "MaskItems";
        public const string WhatToPayKey                      = "WhatToPay";
        public const string PaymentLimitPercentKey            = "PaymentLimitPercent";
        public const string ChequeSumOnFullPaymentKey         = "ChequeSumOnFullPayment";
        public const string AllowMinusBalanceKey              = "AllowMinusBalance";
        public const string NeedVerifyGuestKey                = "NeedVerifyGuest";
        public const string ExchangeRateKey                   = "ExchangeRate";
        /// <summary>
        /// Holds the same string as OperationCodes.WelcomeBonus, but the two constants are
        /// separate, so changing one leaves the other as it was.
        /// </summary>
        public const string WelcomeBonusKey                   = "WelcomeBonus";
        public const string CaptionKey                        = "Caption";
        public const string GuestChequeTextKey                = "GuestChequeText";
        public const string ChequeActionPreviewButtonKey      = "ChequeActionPreviewButton";
        public const string PreviewButtonKey                  = "PreviewButton";
        public const string AnonymousChequeTextKey            = "AnonymousChequeText";
        public const string SuggestionKey                     = "Suggestion";
        public const string CodeKey                           = "Code";
        public const string SmsKey                            = "Sms";
        /// <summary>
        /// SmsTextKey, PushTextKey and PushTtlKey keep Key inside their strings, while SmsTtlKey
        /// stores plain SmsTtl.
        /// </summary>
        public const string SmsTextKey                        = "SmsTextKey";
        public const string SmsTtlKey                         = "SmsTtl";
        public const string PushKey                           = "Push";
        /// <summary>
        /// The constant says WebHook but its string is PushSubscriptionKey, echoing
        /// ICustomWebHookAction.PushSubscriptionId; OperationCodes.SendWebHook likewise holds
        /// SendPush.
        /// </summary>
        public const string WebHookSubscriptionIdKey          = "PushSubscriptionKey";
        public const string PushTextKey                       = "PushTextKey";
        public const string PushTtlKey                        = "PushTtlKey";
        public const string NotificationsKey                  = "Notifications";
        public const string SendingHour                       = "SendingHour";
        public const string BonusExpirationPeriodInDaysKey    = "BonusExpirationPeriodInDays";
        public const string HourOfResetKey                    = "HourOfReset";
        public const string GuestCategoryIdKey                = "GuestCategoryId";
        public const string RefillPercentKey                  = "RefillPercent";
        public const string ProductsFilterKey                 = "ProductsFilter";
        /// <summary>
        /// Stored as GuestFirstActivityType, the name of the enum in the Context namespace, not as
        /// GuestFirstActivityKey.
        /// </summary>
        public const string GuestFirstActivityKey             = "GuestFirstActivityType";
        public const string ChequeActionGetChequeModelFieldsKey = "ChequeActionGetChequeModelFields";
        /// <summary>
        /// GetRazorTemplateModelFieldsKey keeps Key in its string, while
        /// ChequeActionGetChequeModelFieldsKey does not.
        /// </summary>
        public const string GetRazorTemplateModelFieldsKey = "GetRazorTemplateModelFieldsKey";
        public const string IgnoreFreeItems = "IgnoreFreeItems";
        public const string WithdrawOnUse                     = "WithdrawOnUse";
		public const string WithdrawalMultiplier              = "WithdrawalMultiplier";
        public const string MarketingCampaignId               = "MarketingCampaignId";
        public const string AcceptedRegistrationSources       = "AcceptedRegistrationSources";
        public const string OrderTypes                        = "OrderTypes";
        public const string OrderTypeNames                    = "OrderTypeNames";
        public const string UiOffsetHours                     = "UiOffsetHours";
    }
}
