/*
 * String codes naming kinds of loyalty operation, kept as constants so every caller shares one
 * spelling. Each value equals its constant's name, with SendWebHook as the only exception. As
 * public const values they are compiled into callers, which must be rebuilt after a value changes.
 */
namespace LoyaltyProgramEngine
{
    public static class OperationCodes
    {
        public const string AddBonus = "AddBonus";
        public const string AddMoneyInWallet = "AddMoneyInWallet";
        public const string BaseDiscount = "BaseDiscount";
        public const string CanPayFromWallet = "CanPayFromWallet";
        public const string DiscountCode = "DiscountCode";
        public const string FixedSumDiscount = "FixedSumDiscount";
        public const string FreeProduct = "FreeProduct";
        public const string OfferFreeProduct = "OfferFreeProduct";
        public const string Upsale = "Upsale";
        public const string AssembleCombo = "AssembleCombo";
        public const string OrderFixedSumDiscount = "OrderFixedSumDiscount";
        public const string DiscountByCode = "DiscountByCode";
        public const string RemoveGuestCategory = "RemoveGuestCategory";
        public const string SendSms = "SendSms";
        /// <summary>
        /// The value is SendPush while the name says WebHook, so search by the string SendPush when
        /// tracing this code.
        /// </summary>
        public const string SendWebHook = "SendPush";
        public const string SetGuestCategory = "SetGuestCategory";
        public const string Overdraft = "Overdraft";
        public const string ResetBalance = "ResetBalance";
        public const string ChangeCounterValue = "ChangeCounterValue";
        public const string ActivateCertificate = "ActivateCertificate";
        public const string CanPayWithCertificate = "CanPayWithCertificate";
        public const string WelcomeBonus = "WelcomeBonus";
    }
}
