using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Helpers
{
	/// <summary>
	/// The periods over which each counter is kept: the order counters over the order history's
	/// periods (no week from its beginning), the wallet payments over the payment limits' day, week
	/// and month, the top-ups made over the day.
	/// </summary>
	public static class AllowedCounterPeriods
	{
		private const CounterPeriodsMask OrderPeriods = CounterPeriodsMask.AllTime | CounterPeriodsMask.Day | CounterPeriodsMask.Week
			| CounterPeriodsMask.Month | CounterPeriodsMask.Quarter | CounterPeriodsMask.Year | CounterPeriodsMask.MonthBegin;

		public static CounterPeriodsMask GetPeriods(CounterMetric counterMetric)
		{
			switch (counterMetric)
			{
				case CounterMetric.OrdersSum:
				case CounterMetric.OrdersCount:
					return OrderPeriods;
				case CounterMetric.PayFromWallet:
					return CounterPeriodsMask.Day | CounterPeriodsMask.Week | CounterPeriodsMask.Month;
				case CounterMetric.TotalRefillMade:
					return CounterPeriodsMask.Day;
				default:
					return CounterPeriodsMask.None;
			}
		}

		public static bool IsAllowed(CounterMetric counterMetric, CounterPeriod counterPeriod)
		{
			return (GetPeriods(counterMetric) & (CounterPeriodsMask)(1 << (int)counterPeriod)) != 0;
		}
	}
}
