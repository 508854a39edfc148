/*
 * Declares two enums: what a counter can measure, and the time periods a count may cover.
 */
namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Описывает счетчик.
    /// </summary>
    public enum CounterMetric
    {
        /// <summary>
        /// Values are implicit and start at zero, so inserting or reordering members changes the
        /// numbers of the later members.
        /// </summary>
        RefillWalletCount,

        OrdersSum,
        OrdersCount,
        PayFromWallet,
    }

    public enum CounterPeriod
    {
        AllTime,
        Day,
        Week,
        Month,
        Quarter,
        Year,
        WeekBegin,
        MonthBegin
    }

}
