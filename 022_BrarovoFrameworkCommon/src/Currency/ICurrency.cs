/*
 * Declares the read-only description of a currency that sums are formatted by: its ISO and display
 * names, where and whether the sign is shown, the fractional digits and the minimum denomination.
 */
namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// A currency as sums are shown in it.
    /// </summary>
    public interface ICurrency
    {
        string IsoName { get; }
        string ShortNameForGui { get; }
        string ShortName { get; }
        string CentName { get; }
        bool ShowCurrency { get; }
        bool ShowCurrencyAfterSum { get; }
        decimal MinimumDenomination { get; }
        CurrencyHelper.CurrencyCasesInfo CasesInfo { get; }
        int FractionalDigits { get; }
        bool ShowFractionalPart { get; }
    }
}
