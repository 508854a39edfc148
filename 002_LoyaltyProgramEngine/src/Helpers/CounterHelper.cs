using System;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Helpers
{
	/// <summary>
	/// A guest's orders over a period: those the server has counted and those not yet sent to it.
	/// </summary>
	public static class CounterHelper
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CounterHelper));

		public static decimal GetOrdersCount(IChequeCounterContext counterContext, Guid guestId, CounterPeriod counterPeriod)
		{
			return counterContext.GetDecimalCounterValue(CounterParentEntityType.Guest, guestId, CounterMetric.OrdersCount, counterPeriod)
				+ counterContext.GetNotSentOrdersCount(counterPeriod);
		}

		/// <summary>
		/// For the periods in the context's PeriodsToLogOrderSums, both parts of the sum are logged.
		/// </summary>
		public static decimal GetOrdersSum(IChequeCounterContext counterContext, Guid guestId, CounterPeriod counterPeriod)
		{
			var counted = counterContext.GetDecimalCounterValue(CounterParentEntityType.Guest, guestId, CounterMetric.OrdersSum, counterPeriod);
			var notSent = counterContext.GetNotSentOrdersSum(counterPeriod);
			if ((counterContext.PeriodsToLogOrderSums & (CounterPeriodsMask)(1 << (int)counterPeriod)) != 0)
			{
				Log.InfoFormat("Orders sum of guest {0} over {1}: {2} counted, {3} not sent.", guestId, counterPeriod, counted, notSent);
			}
			return counted + notSent;
		}
	}
}
