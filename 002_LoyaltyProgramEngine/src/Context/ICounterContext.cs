/*
 * Extends the cheque counters with unsent refill counts and pay-from-wallet sums per period for a
 * wallet, loyalty metrics per guest, and switches that report whether custom counters are enabled
 * and whether one is ready for a given history period.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context
{
    public interface ICounterContext : IChequeCounterContext
    {
        int GetNotSentRefillCount(Guid userWalletId);

        IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId);

        decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId);

        bool AreCustomCountersEnabled();
        bool IsCustomCounterReady(OrderHistoryPeriod period);
    }
}
