namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// The currencies the loyalty sums are shown in: the default money currency and the bonus currency.
    /// </summary>
    public static class JalneLioCurrencyHelper
    {
        /// <summary>
        /// The money currency used where no organization gives one (roubles unless the host sets another).
        /// </summary>
        public static ICurrency DefaultCurrency { get; set; } = new Currency("RUB", "р.", 2, 0.01m);

        public static ICurrency GetEvreRiaBonusCurrency(bool useLocalizedBonusCurrency)
        {
            return new Currency("BNS", useLocalizedBonusCurrency ? "бонусов" : "bonuses", 0, 1);
        }

        public static ICurrency GetEvreRiaCustomBonusCurrency(string customBonusName)
        {
            return new Currency("BNS", customBonusName, 0, 1);
        }
    }
}
