/*
 * Payment action settings that extend the condition settings with limits, product masks selected
 * by WhatToPay, an exchange rate, and notification and push options. The three period limits and
 * PaymentLimitPercent are nullable, so each may be left unset, while ExchangeRate is an int.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions
{
    public interface IPaymentActionSettings : IActionConditionSettings
    {
        decimal? DayLimit { get; set; }
        decimal? WeekLimit { get; set; }
        decimal? MonthLimit { get; set; }
        bool AllowMinusBalance { get; set; }
        List<WildcardItem> MaskItems { get; set; }
        WhatToPay WhatToPay { get; set; }
        string ChequeText { get; set; }
        bool NeedVerifyGuest { get; set; }
        SendNotificationsSettings Notifications { get; set; }
        SendPushSettings Push { get; set; }
        int ExchangeRate { get; set; }
        decimal? PaymentLimitPercent { get; set; }
        decimal ChequeSumOnFullPayment { get; set; }
    }
}
