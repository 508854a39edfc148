/*
 * Which items a payment may cover; this is the type of IPaymentActionSettings.WhatToPay.
 */
namespace LoyaltyProgramEngine
{
    public enum WhatToPay
    {
        All = 0,
        OnlySelected = 1,
        AllExceptSelected = 2,
    }
}
