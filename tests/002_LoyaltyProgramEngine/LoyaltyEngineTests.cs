/*
 * Tests for the loyalty engine run against the order and campaigns in data/loyalty.json, loaded
 * through LoyaltyExample.LoadContext with an optional callback that edits the arguments before the
 * context is built. Most tests rebuild the bindings from small helpers: Campaign for a campaign in
 * the bonus wallet, Binding to tie one action to some conditions, and RemoveCategory for an action
 * whose single operation is easy to count. The tests cover the full result, binding order, daily
 * top-up limits, condition checks, overdraft sums, the spread of an order discount, cutting order
 * lines into portions, the compressed trace, product masks and money formatting. TestCondition and
 * TestAction give conditions and operations whose outcome is fixed in advance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using Brarovo.Framework.Common.Currency;
using Examples;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;
using Xunit;

namespace Tests.Loyalty
{
    public class LoyaltyEngineTests
    {
        /// <summary>
        /// Read once per test class from the build output folder; each test parses it again through
        /// Context, so edits made by one test do not reach another.
        /// </summary>
        private static readonly string Input = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "loyalty.json"));
        private static readonly Guid Cake = new Guid("5f7c2a1e-0000-4000-8000-0000000000a1");
        private static readonly Guid BonusWallet = new Guid("5f7c2a1e-0000-4000-8000-0000000000d1");

        /// <summary>
        /// With no callback the context is built from the data file unchanged.
        /// </summary>
        private static LoyaltyEngineContext Context(Action<LoyaltyEngineContextArguments> adjust = null) => LoyaltyExample.LoadContext(Input, adjust);

        private static MarketingCampaignInfo Campaign(string name, Guid? holdCampaignId = null) =>
            new MarketingCampaignInfo(Guid.NewGuid(), name, new ProgramInfo(BonusWallet, "Bonus club", null, null), BonusWallet, holdCampaignId);

        /// <summary>
        /// The last argument is passed as 0 on every binding built here.
        /// </summary>
        private static ActionConditionsBinding Binding(MarketingCampaignInfo campaign, IAction action, bool stop = false, params ICondition[] conditions) =>
            new ActionConditionsBinding(Guid.NewGuid(), new List<IAction> { action }, conditions.ToList(), stop, campaign, 0);

        private static IAction RemoveCategory() =>
            LoyaltyExample.CreateAction("RemoveGuestCategory", "{\"GuestCategoryId\":\"5f7c2a1e-0000-4000-8000-0000000000c1\"}");

        [Fact]
        public void ExampleOrderGetsGiftDebitRefillResetAndCategoryRemoval()
        {
            var result = LoyaltyEngine.GetLoyaltyResult(Context());

            var gift = Assert.Single(result.Operations.OfType<FreeProductOperation>());
            Assert.Equal(Cake, gift.OrderItemId);
            Assert.Equal(250m, gift.DiscountSum);
            var wallet = result.Operations.OfType<AddMoneyInWalletOperation>().ToDictionary(o => o.Wallet.ProgramName, o => o.Sum);
            Assert.Equal(-2m, wallet["Coffee stamps"]);
            Assert.Equal(18m, wallet["Bonus club"]);
            Assert.Single(result.Operations.OfType<ResetBalanceOperation>());
            Assert.Single(result.Operations.OfType<ChangeGuestCategoryOperation>());
            Assert.Equal(250m, result.DiscountMarketingCampaigns.Single(c => c.Name == "Cake for stamps").TotalDiscount);
            Assert.Equal(new[] { -2m, 18m }, result.BalanceOperations.OfType<RefillWalletInfo>().Select(i => i.Sum).OrderBy(s => s));
        }

        [Fact]
        public void GiftComesBeforeRefillSoTheFreeItemEarnsNothing()
        {
            // The bindings are reversed, so they run in the opposite order to the data file; the
            // test still expects the free cake to be kept out of the refill.
            var context = Context(a => a.Bindings.Reverse());
            var refill = context.Bindings.SelectMany(b => b.Actions).OfType<RefillWalletPercentAction>().Single();
            // Raises the refill to 5% so the excluded sums show up in the result.
            refill.Settings.FromString("{\"RefillPercent\":5}");

            var result = LoyaltyEngine.GetLoyaltyResult(context);

            // 5% of 1330 less the 250 cake given for free and the 120 off the burger menu.
            Assert.Equal(48m, result.Operations.OfType<AddMoneyInWalletOperation>().Single(o => o.Sum > 0).Sum);
        }

        [Fact]
        public void DailyTopUpLimitCountsTheDaysTopUpsIncludingThoseNotSent()
        {
            var userWallet = new Guid("5f7c2a1e-0000-4000-8000-0000000000e1");
            // counted is the number of today's top-ups the server has counted, and notSent is the
            // number still waiting to be sent. With MaxSupplementsPerDay 2, Run(1, 0) gives 1 and
            // is still under the limit, while Run(1, 1) gives 1 + 1 = 2 and reaches it.
            LoyaltyResult Run(int counted, int notSent) => LoyaltyEngine.GetLoyaltyResult(Context(a =>
            {
                // The namespace is written out in full because it is not imported in this file.
                a.UserWalletCounters.Values[(userWallet, jalneLio.Common.Enums.CounterMetric.TotalRefillMade, jalneLio.Common.Enums.CounterPeriod.Day)] = counted;
                a.Transactions.NotSentRefills.AddRange(Enumerable.Repeat(userWallet, notSent));
                a.Bindings.SelectMany(b => b.Actions).OfType<RefillWalletPercentAction>().Single()
                    .Settings.FromString("{\"RefillPercent\":5,\"MaxSupplementsPerDay\":2}");
            }));

            Assert.Contains(Run(1, 0).Operations.OfType<AddMoneyInWalletOperation>(), o => o.Sum > 0);
            Assert.DoesNotContain(Run(1, 1).Operations.OfType<AddMoneyInWalletOperation>(), o => o.Sum > 0);
        }

        [Fact]
        public void FailingConditionGivesNothingAndStopFurtherExecutionStopsTheCampaignsLaterBindings()
        {
            var failing = Campaign("Failing");
            var levels = Campaign("Levels");
            var context = Context(a =>
            {
                // Only the three bindings below take part, so the single operation expected can
                // only come from one of them.
                a.Bindings.Clear();
                a.Bindings.Add(Binding(failing, RemoveCategory(), false, new TestCondition(false)));
                // This binding has stop set, so the second Levels binding below must give nothing
                // even though its condition holds.
                a.Bindings.Add(Binding(levels, RemoveCategory(), true, new TestCondition(true)));
                a.Bindings.Add(Binding(levels, RemoveCategory(), false, new TestCondition(true)));
            });

            var result = LoyaltyEngine.GetLoyaltyResult(context);

            var operation = Assert.Single(result.Operations);
            Assert.Equal(levels.Id, operation.MarketingCampaignId);
        }

        [Fact]
        public void ConditionsAreCheckedOnceAndTheMultiplierIsTheLeastActivationCount()
        {
            // The activation counts are 3, 2 and none, and the expected multiplier is 2, so a
            // condition without a count does not lower it.
            var conditions = new[] { new TestCondition(true, 3), new TestCondition(true, 2), new TestCondition(true) };
            var binding = Binding(Campaign("Multi"), RemoveCategory(), false, conditions);

            var checkedBinding = LoyaltyEngine.GetMarketingCampaignActionConditionBindings(Context(), new[] { binding }).Single();

            Assert.Equal(2, checkedBinding.Multiplier);
            // Each condition has been checked exactly once, which shows the engine reuses the
            // check results instead of checking again.
            Assert.All(conditions, c => Assert.Equal(1, c.Checks));
            Assert.Equal(3, checkedBinding.CheckResults.Count);
        }

        [Fact]
        public void CheckBindingsSplitsSatisfiedAndNotAndKeepsPaymentsOnlyForCampaignsAvailableForPayment()
        {
            var selected = Campaign("Selected");
            // Held names Selected as its hold campaign, so it is expected to keep its payment
            // action even though only Selected's id is in the available set.
            var held = Campaign("Held", selected.Id);
            var other = Campaign("Other");
            var failing = Binding(Campaign("Failing"), RemoveCategory(), false, new TestCondition(false));
            // The three campaign bindings have no conditions, so they are satisfied, and only the
            // Failing binding should land among the unsatisfied ones.
            var bindings = new[] { selected, held, other }.Select(c => Binding(c, LoyaltyExample.CreateAction("CertificatePayment", "{}"))).Concat(new[] { failing }).ToList();
            var context = Context(a =>
            {
                a.Bindings = bindings;
                a.CampaignsAvailableForPayment = new HashSet<Guid> { selected.Id };
            });

            var result = LoyaltyEngine.CheckActionsConditionsBindings(context);

            Assert.Equal(new[] { failing.Id }, result.NotSatisfiedBindings.Keys);
            // Other's binding is satisfied too, but it is expected to carry no actions here
            // because its campaign is not available for payment.
            var withPayment = result.SatisfiedBindings.Values.Where(b => b.Actions.Any()).Select(b => b.CampaignInfo.Name).OrderBy(n => n);
            Assert.Equal(new[] { "Held", "Selected" }, withPayment);
        }

        [Fact]
        public void OverdraftLimitIsZeroWithoutBindingsTheSumOfLimitsOrUnlimited()
        {
            var campaign = Campaign("Overdraft");
            // Each binding yields one EnableOverdraftOperation with the given sum, where null
            // stands for no limit.
            ActionConditionsBinding Overdraft(decimal? sum) =>
                Binding(campaign, new TestAction((c, f) => new[] { new EnableOverdraftOperation(sum, Guid.NewGuid()) }));

            Assert.Equal(0m, LoyaltyEngine.CalculateOverdraftLimit(Context(), new ActionConditionsBinding[0]));
            Assert.Equal(150m, LoyaltyEngine.CalculateOverdraftLimit(Context(), new[] { Overdraft(100), Overdraft(50) }));
            // Once any binding is unlimited, the whole limit is null no matter what the others
            // add.
            Assert.Null(LoyaltyEngine.CalculateOverdraftLimit(Context(), new[] { Overdraft(100), Overdraft(null) }));
        }

        [Fact]
        public void OrderDiscountIsSpreadOverTheDishesToTheCent()
        {
            var campaign = Campaign("Order discount");
            var context = Context(a =>
            {
                a.Bindings.Clear();
                // The test action gives a single fixed change of -100 on the whole order.
                a.Bindings.Add(Binding(campaign, new TestAction((c, f) => new[]
                {
                    new OrderFixedSumChangeOperation(-100, campaign.Id, c.Organization, c.GuestId, c.Order.Id, Guid.NewGuid())
                })));
            });

            var result = LoyaltyEngine.GetLoyaltyResult(context);

            var parts = result.Operations.OfType<FixedSumDiscountOperation>().ToList();
            // The order-level operation is not kept; it is replaced by the per-item parts counted
            // below.
            Assert.Empty(result.Operations.OfType<OrderFixedSumChangeOperation>());
            Assert.Equal(7, parts.Count);
            Assert.Equal(100m, parts.Sum(p => p.DiscountSum));
            Assert.All(parts, p => Assert.Equal(decimal.Round(p.DiscountSum, 2), p.DiscountSum));
            // The value agrees with a share in proportion to price: 250 / 1330 × 100 = 18.797…,
            // which rounds to 18.80.
            Assert.Equal(18.80m, parts.Single(p => p.OrderItemId == Cake).DiscountSum);
            Assert.Equal(100m, result.DiscountMarketingCampaigns.Single().TotalDiscount);
        }

        [Fact]
        public void OrderLinesAreCutIntoPortionsWithTheirModifiersAndRoundedSums()
        {
            var context = Context(a =>
            {
                // Tea is 2.5 units for a sum of 10, with 5 of it paid from a money wallet; the
                // lemon below is a modifier of 5 pieces for 5 whose parent is the tea.
                var drink = new OrderItem(OrderItem.OrderItemType.ProductItem, Guid.NewGuid(), null, null, "TEA", "Tea", "Tea", null, 2.5m, 10, null, null, null, 0, 5, false);
                var lemon = new OrderItem(OrderItem.OrderItemType.Modifier, Guid.NewGuid(), drink.Id, null, "LEMON", "Lemon", "Additions", null, 5, 5, null, null, null, 0, 0, false);
                a.Order = new Order(Guid.NewGuid(), AuthType.None, null, new List<OrderItem> { drink, lemon }, DateTimeOffset.Now, null, 15, null, null, null, 1, null, false);
            });

            var tea = context.OrderItems.Where(i => i.SourceItem.ProductCode == "TEA").ToList();
            var lemons = context.OrderItems.Where(i => i.SourceItem.ProductCode == "LEMON").ToList();

            // The 2.5 units are cut into whole portions and a remainder, and the sum is split the
            // same way: 10 becomes 4, 4 and 2.
            Assert.Equal(new[] { 1m, 1m, 0.5m }, tea.Select(i => i.Amount));
            Assert.Equal(new[] { 4m, 4m, 2m }, tea.Select(i => i.SumForDiscounts));
            Assert.Equal(5m, tea.Sum(i => i.SumPayedByMoneyWallet));
            // The five lemons follow their tea portions, two for each whole cup and one for the
            // half.
            Assert.Equal(new[] { 2, 2, 1 }, tea.Select(t => lemons.Count(l => l.ParentId == t.Id)));
            // The payable sum is the order's own 15, which matches tea 10 + lemon 5.
            Assert.Equal(15m, context.SumForPayment);
        }

        [Fact]
        public void TraceListsProgramsCampaignsAndStoppedBindings()
        {
            var levels = Campaign("Levels");
            var context = Context(a =>
            {
                a.IsLoyaltyTraceEnabled = true;
                a.Bindings.Clear();
                // The stop flag on the first binding is what puts the "Further execution stopped"
                // line into the trace.
                a.Bindings.Add(Binding(levels, RemoveCategory(), true));
                a.Bindings.Add(Binding(levels, RemoveCategory()));
            });

            var trace = LoyaltyEngine.GetLoyaltyResult(context).LoyaltyTrace;

            // The trace is base64 text of GZip-compressed UTF-8 JSON, so it is decoded, then
            // decompressed, then read.
            using (var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(trace)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                var json = reader.ReadToEnd();
                Assert.Contains("\"name\":\"Bonus club\"", json);
                Assert.Contains("\"name\":\"Levels\"", json);
                Assert.Contains("\"isSatisfied\":true", json);
                Assert.Contains("Further execution stopped", json);
            }
        }

        [Fact]
        public void ProductMasksMatchWildcardsCaseAndTheWholeText()
        {
            // The cases show how masks match: ';' separates alternatives, '*' stands for any run
            // of characters, '?' for exactly one, case is ignored unless asked for, and the whole
            // text must match, so "Lat" and a "Lat*" that does not start the name both fail. '+'
            // and square brackets are taken literally.
            Assert.True(WildcardHelper.WildcardsMatch("Latte", "cap*;L*E"));
            Assert.False(WildcardHelper.WildcardsMatch("Latte", "L*E", isCaseSensitive: true));
            Assert.True(WildcardHelper.WildcardsMatch("AB", "A?"));
            Assert.False(WildcardHelper.WildcardsMatch("ABC", "A?"));
            Assert.False(WildcardHelper.WildcardsMatch("Latte", "Lat"));
            Assert.False(WildcardHelper.WildcardsMatch("Iced latte", "Lat*"));
            Assert.True(WildcardHelper.WildcardsMatch("C++ [L]", "C++ [?]*"));

            var items = Context().OrderItems.ToList();
            var coffee = new List<WildcardItem> { new WildcardItem("Coffee", MaskType.Category) };
            // The Coffee category matches the two lattes in the example order, and
            // AllExceptSelected returns every other item.
            Assert.Equal(new[] { "LATTE", "LATTE" }, WildcardHelper.GetAllowedProducts(WhatToPay.OnlySelected, coffee, items).Select(i => i.SourceItem.ProductCode));
            Assert.Equal(items.Count - 2, WildcardHelper.GetAllowedProducts(WhatToPay.AllExceptSelected, coffee, items).Length);
        }

        [Fact]
        public void MoneyIsShownByProgramType()
        {
            // The invariant culture fixes ',' as the group separator and '.' as the decimal point
            // for the expected strings, and finally puts the thread's culture back for the tests
            // that run after this one.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var rouble = new Currency("RUB", "р.", 2, 0.01m);
                Assert.Equal("1,234.50 р.", 1234.5m.MoneyToString(ProgramType.Money, rouble));
                Assert.Equal("12.00 бонусов", 12m.MoneyToString(ProgramType.Bonus, rouble));
                Assert.Equal("12.00 stars", 12m.MoneyToString(ProgramType.Bonus, rouble, "stars"));
                Assert.Equal("3 шт.", 3m.MoneyToString(ProgramType.Product, rouble));
                Assert.Equal("10.10 р.", 10.104m.MoneyToString(ProgramType.Certificate, rouble, 2, 0.1m));
                // The Discount program type has no money form, and the call throws.
                Assert.Throws<ArgumentOutOfRangeException>(() => 1m.MoneyToString(ProgramType.Discount, rouble));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Gives a fixed satisfied flag and activation count, and counts how many times it is
        /// checked so tests can show a condition is not checked twice.
        /// </summary>
        private sealed class TestCondition : IContextlessCondition
        {
            private readonly bool satisfied;
            private readonly int? activations;

            public TestCondition(bool satisfied, int? activations = null)
            {
                this.satisfied = satisfied;
                this.activations = activations;
            }

            public int Checks { get; private set; }
            public Guid Id { get; set; } = Guid.NewGuid();
            public ICampaignItemSettings Settings => null;
            public int Priority => 0;

            public IConditionCheckResult CheckCondition()
            {
                // Counted before returning so that every call is recorded.
                Checks++;
                return new CouponConditionCheckResult { IsSatisfied = satisfied, ActivationsCount = activations };
            }
        }

        /// <summary>
        /// Returns whatever operations its delegate builds from the action context, so a test can
        /// feed the engine any operation directly.
        /// </summary>
        private sealed class TestAction : BaseAction<TestActionSettings>, IOrderAction
        {
            private readonly Func<IOrderActionContext, OperationFactory, IEnumerable<BaseOperation>> operations;

            public TestAction(Func<IOrderActionContext, OperationFactory, IEnumerable<BaseOperation>> operations)
            {
                this.operations = operations;
                // The Id is set here because the constructor takes no settings from which one
                // could come.
                Id = Guid.NewGuid();
            }

            public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory) => operations(context, factory);
        }

        private sealed class TestActionSettings : IActionConditionSettings
        {
        }
    }
}
