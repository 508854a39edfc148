/*
 * Holds a currency's values fixed at construction, plus settable display options that
 * CurrencyHelper's formatting reads through ICurrency.
 */
namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// A currency given by its values.
    /// </summary>
    public sealed class Currency : ICurrency
    {
        public Currency(string isoName, string shortName, int fractionalDigits, decimal minimumDenomination, bool showCurrencyAfterSum = true)
        {
            IsoName = isoName;
            ShortName = shortName;
            // There is no parameter for ShortNameForGui, so it always equals ShortName.
            ShortNameForGui = shortName;
            FractionalDigits = fractionalDigits;
            MinimumDenomination = minimumDenomination;
            ShowCurrencyAfterSum = showCurrencyAfterSum;
        }

        public string IsoName { get; }
        public string ShortNameForGui { get; }
        public string ShortName { get; }
        public string CentName { get; set; }
        /// <summary>
        /// ShowCurrency and ShowFractionalPart default to true; CentName and CasesInfo stay null
        /// until set.
        /// </summary>
        public bool ShowCurrency { get; set; } = true;
        public bool ShowCurrencyAfterSum { get; }
        public decimal MinimumDenomination { get; }
        public CurrencyHelper.CurrencyCasesInfo CasesInfo { get; set; }
        public int FractionalDigits { get; }
        public bool ShowFractionalPart { get; set; } = true;
    }
}
