/*
 * Formats an amount as text according to the loyalty program type. Money and Certificate use the
 * given currency, and Product uses a resource pattern with the raw amount. Bonus uses a bonus
 * currency that is built once per key and cached for the life of the process. Each bonus currency
 * takes its names and display rules from the bonus currency helper and its fractional settings
 * from the main currency. The overloads with decimalPartLength and minimumDenomination pass those
 * values straight to CurrencyHelper for the Money, Bonus and Certificate cases.
 */
using System;
using System.Collections.Concurrent;

using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;

using LoyaltyProgramEngine.Properties;

using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Helpers
{
	public static class ProgramTypeHelper
	{
		/// <summary>
		/// The key is the main currency's full name, the localization flag and the custom bonus
		/// name. Entries are never removed, so each distinct custom name adds one entry that stays.
		/// </summary>
		private static readonly ConcurrentDictionary<(string, bool, string?), ICurrency> BonusCurrencyCache
			= new ConcurrentDictionary<(string, bool, string?), ICurrency>();

		/// <summary>
		/// Formats with a custom bonus name and always uses the localized bonus currency flag set
		/// to true.
		/// </summary>
		public static string MoneyToString(this decimal money, ProgramType programType, ICurrency currency, string? customBonusName)
			=> MoneyToString(money, programType, currency, true, customBonusName);

		/// <summary>
		/// Any program type other than the four handled ones throws ArgumentOutOfRangeException
		/// instead of returning text.
		/// </summary>
		public static string MoneyToString(this decimal money, ProgramType programType, ICurrency currency, bool useLocalizedBonusCurrency = true, string? customBonusName = null)
		{
			string result;
			switch (programType)
			{
				case ProgramType.Money:
					result = CurrencyHelper.MoneyToString(money, currency);
					break;
				case ProgramType.Bonus:
					result = CurrencyHelper.MoneyToString(money, GetBonusCurrency(currency, useLocalizedBonusCurrency, customBonusName));
					break;
				case ProgramType.Product:
					// Product amounts are counts, so no currency is applied. A money value of 3 is
					// passed to the AmountOfProducts pattern as 3.
					result = string.Format(Resources.AmountOfProducts, money);
					break;
                case ProgramType.Certificate:
                    result = CurrencyHelper.MoneyToString(money, currency);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(programType), programType, "Not supported programType " + programType);
			}
			return result;
		}

		/// <summary>
		/// Same branching as the overload above, with explicit decimal part length and minimum
		/// denomination forwarded to CurrencyHelper.
		/// </summary>
		public static string MoneyToString(this decimal money, ProgramType programType, ICurrency currency, int decimalPartLength, decimal minimumDenomination, bool useLocalizedBonusCurrency = true, string customBonusName = null)
		{
			string result;
			switch (programType)
			{
				case ProgramType.Money:
				   result = CurrencyHelper.MoneyToString(money, currency, decimalPartLength , minimumDenomination);
					break;
				case ProgramType.Bonus:
					result = CurrencyHelper.MoneyToString(money, GetBonusCurrency(currency, useLocalizedBonusCurrency, customBonusName), decimalPartLength, minimumDenomination);
					break;
				case ProgramType.Product:
					result = string.Format(Resources.AmountOfProducts, money);
					break;
                case ProgramType.Certificate:
                   result = CurrencyHelper.MoneyToString(money, currency, decimalPartLength, minimumDenomination);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(programType), programType, "Not supported programType " + programType);
			}
			return result;
		}

		/// <summary>
		/// The factory reads FractionalDigits and ShowFractionalPart from the main currency only on
		/// the first call for a key. Later calls with the same key get the cached object even if
		/// their main currency has other fractional settings. Under concurrent first calls,
		/// GetOrAdd may run the factory more than once but keeps only one result.
		/// </summary>
		private static ICurrency GetBonusCurrency(ICurrency mainCurrency, bool useLocalizedBonusCurrency, string? customBonusName)
			=> BonusCurrencyCache.GetOrAdd
			(
				(currencyName: mainCurrency.GetFullName(), useLocalizedBonusCurrency, customBonusName),
				_ => new CurrencyBasedCurrency
				(
					customBonusName == null
						? JalneLioCurrencyHelper.GetEvreRiaBonusCurrency(useLocalizedBonusCurrency)
						: JalneLioCurrencyHelper.GetEvreRiaCustomBonusCurrency(customBonusName),
					mainCurrency.FractionalDigits,
					mainCurrency.ShowFractionalPart
				)
			);

		/// <summary>
		/// Wraps a bonus currency and forwards every name, display flag, minimum denomination and
		/// cases info to it. It replaces only FractionalDigits and ShowFractionalPart with the
		/// values supplied at construction, so bonus amounts use the main currency's fractional
		/// digits.
		/// </summary>
		private class CurrencyBasedCurrency : ICurrency
		{
			public CurrencyBasedCurrency(ICurrency currency, int fractionalDigits, bool showFractionalPart)
			{
				this.currency = currency;

				FractionalDigits = fractionalDigits;
				ShowFractionalPart = showFractionalPart;
			}

			public string IsoName => currency.IsoName;

			public string ShortNameForGui => currency.ShortNameForGui;

			public string ShortName => currency.ShortName;

			public string CentName => currency.CentName;

			public bool ShowCurrency => currency.ShowCurrency;

			public bool ShowCurrencyAfterSum => currency.ShowCurrencyAfterSum;

			public decimal MinimumDenomination => currency.MinimumDenomination;

			public CurrencyHelper.CurrencyCasesInfo CasesInfo => currency.CasesInfo;

			public int FractionalDigits { get; }

			public bool ShowFractionalPart { get; }

			private readonly ICurrency currency;

		}
	}
}
