/*
 * Tests that the order-related loyalty engine turns order events into wallet operations through
 * condition-checked campaign bindings. Each Run builds a new OrderRelatedLoyaltyEngine and checks
 * the given bindings against a context loaded from data/loyalty-order.json. The tests cover the
 * autorecharge top-up and its settings, the bonus reset and the rule for which conditions are
 * still checked after one fails. TestCondition counts its own checks, and the tests read those
 * counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using evreRia.LoyaltyProgramEngine.Orders;
using Examples;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using Xunit;

namespace Tests.LoyaltyOrders
{
    public class OrderRelatedLoyaltyEngineTests
    {
        private static readonly string Input = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "loyalty-order.json"));
        private static readonly Guid Guest = new Guid("7a41c3d2-0000-4000-8000-0000000000b1");
        private static readonly Guid LunchWallet = new Guid("7a41c3d2-0000-4000-8000-0000000000d1");
        private static readonly Guid BonusWallet = new Guid("7a41c3d2-0000-4000-8000-0000000000d2");

        /// <summary>
        /// A fresh engine per call, so no state carries over between runs except the condition
        /// instances the test keeps.
        /// </summary>
        private static CheckConditionsAndGetOperationsResult<IOrderRelatedAction, ICondition> Run(
            OrderRelatedLoyaltyEngineContext context, params ActionConditionBinding<IOrderRelatedAction, ICondition>[] bindings) =>
            new OrderRelatedLoyaltyEngine().CheckConditionsAndGetOperations(context, bindings);

        /// <summary>
        /// Wraps one AutorechargeOrder action with the given JSON settings and conditions into a
        /// campaign named "Allowance" on the lunch wallet, ordered first.
        /// </summary>
        private static ActionConditionBinding<IOrderRelatedAction, ICondition> Autorecharge(string settings, params ICondition[] conditions) =>
            new ActionConditionBinding<IOrderRelatedAction, ICondition>(Guid.NewGuid(),
                new List<IOrderRelatedAction> { OrderLoyaltyExample.CreateAction("AutorechargeOrder", settings) }, conditions.ToList(), false,
                new MarketingCampaignInfo(Guid.NewGuid(), "Allowance", null, LunchWallet), 0);

        [Fact]
        public void OrderEventTopsUpTheAllowanceNullifiedFirstAndResetsTheBonuses()
        {
            var bindings = OrderLoyaltyExample.LoadBindings(Input);
            var condition = new TestCondition(true);
            // The extra condition passes only for the example guest and counts how often it is
            // checked.
            bindings[0].Conditions.Add(condition);

            var result = Run(OrderLoyaltyExample.LoadContext(Input), bindings.ToArray());

            var topUp = Assert.Single(result.Operations.OfType<AddMoneyInWalletOperation>());
            // The top-up of 300 also asks for the wallet to be zeroed first; the campaign name
            // comes from the file, not the "Allowance" helper.
            Assert.Equal(300m, topUp.Sum);
            Assert.True(topUp.NullifyBeforeRefill);
            Assert.Equal(LunchWallet, topUp.Wallet.Id);
            Assert.Equal(Guest, topUp.GuestId);
            Assert.Equal("Daily lunch allowance", topUp.MarketingCampaignName);
            var reset = Assert.Single(result.Operations.OfType<ResetBalanceOperation>());
            Assert.Equal(BonusWallet, reset.WalletId);
            // The same run also resets the bonus wallet with a 90-day delay.
            Assert.Equal(90, reset.DaysBeforeReset);
            // The condition is checked exactly once for the whole run.
            Assert.Equal(1, condition.Checks);
        }

        [Fact]
        public void TopUpNeedsTheConditionsAGuestAndASum()
        {
            var context = OrderLoyaltyExample.LoadContext(Input);
            // One false condition is enough to drop the top-up and list the binding as not
            // satisfied.
            var failing = Run(context, Autorecharge("{\"Sum\":300}", new TestCondition(true), new TestCondition(false)));
            Assert.Empty(failing.Operations);
            Assert.Single(failing.CheckBindingsResult.NotSatisfiedBindings);

            // Without a nullify setting the top-up defaults to no zeroing.
            Assert.False(Assert.Single(Run(context, Autorecharge("{\"Sum\":300}")).Operations.OfType<AddMoneyInWalletOperation>()).NullifyBeforeRefill);
            // Settings with no sum give no operation, and so does a context with no guest.
            Assert.Empty(Run(context, Autorecharge("{}")).Operations);
            Assert.Empty(Run(OrderLoyaltyExample.LoadContext(Input, a => a.Guest = null), Autorecharge("{\"Sum\":300}")).Operations);
        }

        [Fact]
        public void AfterAFailedConditionOnlyAlwaysCheckableOnesAreCheckedUnlessAllAreToBe()
        {
            var later = new TestCondition(true);
            var always = new AlwaysCheckableCondition();
            var context = OrderLoyaltyExample.LoadContext(Input);

            // The failing condition comes first, so later ones show whether checking stops after
            // it.
            var result = Run(context, Autorecharge("{\"Sum\":300}", new TestCondition(false), later, always));

            Assert.Equal(0, later.Checks);
            Assert.Equal(1, always.Checks);
            // Two results are recorded: the failed condition and the always-checkable one.
            Assert.Equal(2, result.CheckBindingsResult.NotSatisfiedBindings.Values.Single().CheckResults.Count);

            // With IsCheckAllConditions every condition is checked. The counts add up across both
            // runs because the same instances are reused.
            context.IsCheckAllConditions = true;
            result = Run(context, Autorecharge("{\"Sum\":300}", new TestCondition(false), later, always));

            Assert.Equal(1, later.Checks);
            Assert.Equal(2, always.Checks);
            Assert.Equal(3, result.CheckBindingsResult.NotSatisfiedBindings.Values.Single().CheckResults.Count);
            // Checking every condition still leaves the binding unsatisfied.
            Assert.Empty(result.Operations);
        }

        private class TestCondition : IGuestCondition
        {
            private readonly bool satisfied;

            public TestCondition(bool satisfied) => this.satisfied = satisfied;

            public int Checks { get; private set; }
            public Guid Id { get; set; } = Guid.NewGuid();
            public ICampaignItemSettings Settings => null;
            public int Priority => 0;

            public IConditionCheckResult CheckCondition(IGuestLoyaltyContext context, MarketingCampaignInfo campaignInfo)
            {
                Checks++;
                // Satisfied only when built with true and the context's guest is the example
                // guest, so a run with another guest fails it.
                return new CouponConditionCheckResult { IsSatisfied = satisfied && context.GuestId == Guest };
            }
        }

        /// <summary>
        /// Same check as TestCondition, but the marker interface makes the engine check it even
        /// after an earlier condition fails.
        /// </summary>
        private sealed class AlwaysCheckableCondition : TestCondition, IAlwaysCheckableCondition
        {
            public AlwaysCheckableCondition() : base(true)
            {
            }
        }
    }
}
