using System;
using System.Globalization;

namespace Brarovo.Framework.Common.Currency
{
    public static class CurrencyHelper
    {
        /// <summary>
        /// The word forms of a currency's name for counts (one, few, many).
        /// </summary>
        public sealed class CurrencyCasesInfo
        {
        }

        /// <summary>
        /// The sum in the current culture with the currency's fractional digits (none when the currency
        /// hides its fractional part), and its short name after or before it when the currency is shown.
        /// </summary>
        public static string MoneyToString(this decimal money, ICurrency currency)
        {
            return Format(money, currency, currency.ShowFractionalPart ? currency.FractionalDigits : 0);
        }

        /// <summary>
        /// The sum rounded to the minimum denomination (when one is given) and shown with the given
        /// number of fractional digits.
        /// </summary>
        public static string MoneyToString(this decimal money, ICurrency currency, int decimalPartLength, decimal minimumDenomination)
        {
            if (minimumDenomination > 0)
                money = Math.Round(money / minimumDenomination, MidpointRounding.AwayFromZero) * minimumDenomination;
            return Format(money, currency, decimalPartLength);
        }

        /// <summary>
        /// A name that tells currencies apart: ISO name and short name.
        /// </summary>
        public static string GetFullName(this ICurrency currency)
        {
            return currency.IsoName + " " + currency.ShortName;
        }

        private static string Format(decimal money, ICurrency currency, int digits)
        {
            var number = money.ToString("N" + digits, CultureInfo.CurrentCulture);
            if (!currency.ShowCurrency || string.IsNullOrEmpty(currency.ShortName))
                return number;
            return currency.ShowCurrencyAfterSum ? number + " " + currency.ShortName : currency.ShortName + number;
        }
    }
}
