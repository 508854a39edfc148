using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    /// <summary>
    /// The context of an order event: the order, its guest and the operators over the guest's wallets,
    /// transactions and counters, as the engine's context offers them to conditions and actions. The
    /// campaigns are handed to the order engine, not kept here; no cheque or payment is made, and the
    /// event counts as its order's closing.
    /// </summary>
    public class OrderRelatedLoyaltyEngineContext : LoyaltyEngineContext
    {
        public OrderRelatedLoyaltyEngineContext(
            IMagnetCardOperator magnetCardOperator,
            IWalletOperator walletOperator,
            ITransactionsOperator transactionsOperator,
            ICounterOperator<CounterMetric, decimal> counterGuestOperator,
            ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator,
            ICounterOperator<CounterMetric, decimal> counterUserWalletOperator,
            Organization organization,
            Order order,
            Guest guest,
            ILog log,
            ILoyaltyEnginePrintService loyaltyEnginePrintService)
            : base(magnetCardOperator, walletOperator, transactionsOperator, counterGuestOperator, counterGuestLoyaltyOperator,
                counterUserWalletOperator, new Guid[0], organization, order, new List<ActionConditionsBinding>(),
                new List<ActionConditionsBinding>(), log, log, new HashSet<Coupon>(), guest, null, null, ChequeGenerationMode.None,
                DiscountsMode.None, null, null, null, loyaltyEnginePrintService, reason => { }, false, log.IsInfoEnabled, false, true,
                new Dictionary<Guid, decimal>())
        {
        }
    }
}
