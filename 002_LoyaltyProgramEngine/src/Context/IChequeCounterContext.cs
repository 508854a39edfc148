/*
 * Reads counter values: sums and counts of orders not yet sent for each period, a mask of the
 * periods whose order sums are logged, and decimal metrics by owner type and Guid.
 */
using System;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Context
{
    public interface IChequeCounterContext
    {
        decimal GetNotSentOrdersSum(CounterPeriod counterPeriod);

        CounterPeriodsMask PeriodsToLogOrderSums { get; }

        int GetNotSentOrdersCount(CounterPeriod counterPeriod);

        decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType, Guid parentEntityId, CounterMetric metric, CounterPeriod period);
    }
}
