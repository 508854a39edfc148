/*
 * Answers every counter query with an empty value: zero amounts and counts, no logged periods, and
 * custom counters reported as disabled and never ready.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Razor.Models
{
	public class ChequePreviewCounterContext : ICounterContext
	{
		/// <summary>
		/// Ignores all of its arguments, so the result is the same for any entity, metric or
		/// period.
		/// </summary>
		public decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType, Guid parentEntityId, CounterMetric metric, CounterPeriod period)
		{
			return decimal.Zero;
		}

		public decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId)
		{
			return decimal.Zero;
		}

		public int GetNotSentOrdersCount(CounterPeriod counterPeriod)
		{
			return 0;
		}

		public decimal GetNotSentOrdersSum(CounterPeriod counterPeriod)
		{
			return decimal.Zero;
		}

		/// <summary>
		/// Returns null rather than an empty dictionary, so a caller that reads the map has to
		/// handle null.
		/// </summary>
		public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId)
		{
			return null;
		}

		public int GetNotSentRefillCount(Guid userWalletId)
		{
			return 0;
		}

		public CounterPeriodsMask PeriodsToLogOrderSums => CounterPeriodsMask.None;

		public bool AreCustomCountersEnabled()
		{
			return false;
		}

		public bool IsCustomCounterReady(OrderHistoryPeriod period)
		{
			return false;
		}
	}
}
