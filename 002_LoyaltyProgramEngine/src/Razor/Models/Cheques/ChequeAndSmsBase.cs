/*
 * Base of every cheque and SMS template model. It holds the converted organization, guest and
 * certificate, and gives templates the guest's order counters by metric and period. Each counter
 * is computed through CounterHelper against the counter context and kept in a per-instance nested
 * dictionary, so a metric and period pair asked for again reads the stored value. Counter returns
 * OrdersSum as money text in the organization's currency and every other metric as an
 * invariant-culture number. NumericCounter returns the raw decimal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;
using CounterMetric = LoyaltyProgramEngine.Razor.Models.Data.CounterMetric;
using CounterPeriod = LoyaltyProgramEngine.Razor.Models.Data.CounterPeriod;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public abstract class ChequeAndSmsBase {
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (ChequeAndSmsBase));
		/// <summary>
		/// Keyed first by the model-side metric, then by period. A computed zero is stored too, so
		/// it is not fetched again for this instance.
		/// </summary>
		private readonly Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>> counters = new Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>>();
		private readonly ICounterContext counterContext;

		public Organization Organization { get; private set; }
		public Guest Guest { get; private set; }
		public Certificate Certificate { get; private set; }

		/// <summary>
		/// Only the organization is required here. Guest and certificate may be null; with no
		/// guest, every counter reads 0.
		/// </summary>
		protected ChequeAndSmsBase(Organization organization, Guest guest, Certificate certificate, ICounterContext counterContext) {
			Organization = organization ?? throw new ArgumentNullException("organization");
			Guest = guest;
			Certificate = certificate;
			this.counterContext = counterContext;
		}

		/// <summary>
		/// For example, an OrdersCount of 3 gives "3", while an OrdersSum goes through
		/// MoneyToString with the Money program type and the organization currency.
		/// </summary>
		public string Counter(CounterMetric counterMetric, CounterPeriod counterPeriod) {
			decimal cacheCounter = GetCacheCounter(counterMetric, counterPeriod);
			return counterMetric == CounterMetric.OrdersSum ? ProgramTypeHelper.MoneyToString(cacheCounter, ProgramType.Money, Organization.Currency) : cacheCounter.ToString(CultureInfo.InvariantCulture);
		}

		public decimal NumericCounter(CounterMetric counterMetric, CounterPeriod counterPeriod) {
			return GetCacheCounter(counterMetric, counterPeriod);
		}

		/// <summary>
		/// The model enums are converted to the jalneLio.Common.Enums values that CounterHelper and
		/// AllowedCounterPeriods expect. The value factory runs only through GetOrAdd on the inner
		/// dictionary.
		/// </summary>
		private decimal GetCacheCounter(CounterMetric counterMetric, CounterPeriod counterPeriod) {
			return counters.GetOrAdd(counterMetric, metric => new Dictionary<CounterPeriod, decimal>()).GetOrAdd(counterPeriod, _ => GetCounter(EnumConverters.Convert(counterMetric), EnumConverters.Convert(counterPeriod)));
		}

		/// <summary>
		/// Returns 0 in three cases: there is no guest, the pair is not allowed by
		/// AllowedCounterPeriods, or the metric is neither OrdersCount nor OrdersSum.
		/// </summary>
		private decimal GetCounter(jalneLio.Common.Enums.CounterMetric counterMetric, jalneLio.Common.Enums.CounterPeriod counterPeriod) {
			decimal counter = 0;
			if (Guest == null) {
				return counter;
			}
			if (!AllowedCounterPeriods.IsAllowed(counterMetric, counterPeriod)) {
				return counter;
			}
			switch (counterMetric) {
				case jalneLio.Common.Enums.CounterMetric.OrdersCount:
					counter = CounterHelper.GetOrdersCount(counterContext, Guest.Id, counterPeriod);
					break;
                case jalneLio.Common.Enums.CounterMetric.OrdersSum:
                    counter = CounterHelper.GetOrdersSum(counterContext, Guest.Id, counterPeriod);		
					break;
                default:
                    // The metric is logged as its integer value, and 0 is returned.
                    Log.WarnFormat($"{nameof(ChequeAndSmsBase)}.{nameof(GetCounter)}: Unsupported enum {{0}}", (int) counterMetric);
                    break;
			}
			return counter;
		}
	}
}
