namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Period over which a counter is summed. The numbers are stored: keep them.
    /// </summary>
    public enum CounterPeriod
    {
        AllTime = 0,
        Day = 1,
        Week = 2,
        Month = 3,
        Quarter = 4,
        Year = 5,
        WeekBegin = 6,
        MonthBegin = 7
    }

    /// <summary>
    /// A set of counter periods, one bit per <see cref="CounterPeriod"/> value.
    /// </summary>
    [System.Flags]
    public enum CounterPeriodsMask
    {
        None = 0,
        AllTime = 1 << CounterPeriod.AllTime,
        Day = 1 << CounterPeriod.Day,
        Week = 1 << CounterPeriod.Week,
        Month = 1 << CounterPeriod.Month,
        Quarter = 1 << CounterPeriod.Quarter,
        Year = 1 << CounterPeriod.Year,
        WeekBegin = 1 << CounterPeriod.WeekBegin,
        MonthBegin = 1 << CounterPeriod.MonthBegin
    }

    /// <summary>
    /// What a guest or wallet counter counts.
    /// </summary>
    public enum CounterMetric
    {
        /// <summary>Wallet top-ups made by the loyalty program.</summary>
        TotalRefillMade = 0,
        OrdersSum = 1,
        OrdersCount = 2,
        PayFromWallet = 3
    }
}
