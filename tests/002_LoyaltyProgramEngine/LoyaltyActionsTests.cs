/*
 * Runs the loyalty engine end to end on one guest, set of wallets and organization read from a
 * data file, changing only the order items and the campaigns each test builds. Actions are made
 * from a type name and JSON settings, and each is wrapped in its own campaign on one fixed bonus
 * program. Results are checked through the discounts summed per campaign name and through the
 * operations returned. Two small conditions set how often a campaign activates: one by a constant
 * count, one by order sum per step. A print service fills templates so that the messaging actions
 * can run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Examples;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;
using Xunit;

namespace Tests.Loyalty
{
    /// <summary>
    /// The actions and conditions the engine names (combo, special price, order discounts and
    /// increases, dynamic discount, additional bonus, SMS, push, guest category, manual condition).
    /// </summary>
    public class LoyaltyActionsTests
    {
        /// <summary>
        /// Read once for the whole class from the data folder next to the test binaries. Every
        /// context is loaded from this same text.
        /// </summary>
        private static readonly string Input = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "loyalty.json"));
        /// <summary>
        /// The program wallet and campaign wallet of every binding, so a test can check that a
        /// wallet operation lands on the campaign's wallet.
        /// </summary>
        private static readonly Guid BonusWallet = new Guid("5f7c2a1e-0000-4000-8000-0000000000d1");
        /// <summary>
        /// Static, so every combo in one run shares these group ids. The combo JSON and the items'
        /// combo information both refer to them.
        /// </summary>
        private static readonly Guid ComboId = Guid.NewGuid(), BurgerGroup = Guid.NewGuid(), SideGroup = Guid.NewGuid(), DrinkGroup = Guid.NewGuid();

        /// <summary>
        /// Builds a product line. When a combo is given, the item is marked as already in that
        /// combo under the group with combo size "M", and group must then be given because
        /// group.Value throws on null. The order total adds these sums as they are, so sum is the
        /// line's total: amount 2 at 360 is two portions of 180.
        /// </summary>
        private static OrderItem Item(string code, string category, decimal sum, IAction combo = null, Guid? group = null, decimal amount = 1) =>
            new OrderItem(OrderItem.OrderItemType.ProductItem, Guid.NewGuid(), null,
                combo == null ? null : new OrderItem.ComboItemInformation(ComboId, combo.Id, group.Value, "M"),
                code, code, category, null, amount, sum, null, null, null, 0, 0, false);

        private static IAction Action(string type, string settings) => LoyaltyExample.CreateAction(type, settings);

        /// <summary>
        /// The defaults give a three-group menu at a fixed 450, and every product in it maps combo
        /// size M to 90. extra is spliced in right after the quantity, so it must begin with a
        /// comma.
        /// </summary>
        private static IAction Combo(string priceType = "FixedPrice", decimal quantity = 450, string extra = "") => Action("Combo",
            $"{{\"Name\":\"Burger menu\",\"PriceModificationType\":\"{priceType}\",\"PriceModificationQuantity\":{quantity}{extra},\"Groups\":[" +
            $"{{\"Id\":\"{BurgerGroup}\",\"Name\":\"Burger\",\"IsMainGroup\":true,\"Products\":[{{\"Type\":\"Category\",\"Mask\":\"Burgers\",\"SizeMap\":[{{\"ComboSize\":\"M\",\"Price\":90}}]}}]}}," +
            $"{{\"Id\":\"{SideGroup}\",\"Name\":\"Side\",\"Products\":[{{\"Type\":\"Product\",\"Mask\":\"FRIES\",\"SizeMap\":[{{\"ComboSize\":\"M\",\"Price\":90}}]}}]}}," +
            $"{{\"Id\":\"{DrinkGroup}\",\"Name\":\"Drink\",\"Products\":[{{\"Type\":\"Category\",\"Mask\":\"Drinks\",\"SizeMap\":[{{\"ComboSize\":\"M\",\"Price\":90}}]}}]}}]}}");

        /// <summary>
        /// The example's guest, wallets and organization with the given order items and campaigns
        /// (one per action, with the given conditions).
        /// </summary>
        private static LoyaltyEngineContext Context(IEnumerable<OrderItem> items, IEnumerable<(IAction Action, ICondition[] Conditions)> campaigns,
            Action<LoyaltyEngineContextArguments> adjust = null) => LoyaltyExample.LoadContext(Input, a =>
        {
            // Materialized once so that the order's items and its total come from the same
            // sequence. The total is the sum of SumAfterDiscount, for example 300 + 150 + 120 + 90
            // = 660.
            var list = items.ToList();
            a.Order = new Order(Guid.NewGuid(), AuthType.None, null, list, DateTimeOffset.Now, null, list.Sum(i => i.SumAfterDiscount), null, null, null, 1, null, false);
            // Makes one binding per campaign, each on its own campaign named after the action's
            // type name, with the list index as its last argument. All of them share the bonus
            // program and its wallet.
            a.Bindings = campaigns.Select((c, i) => new ActionConditionsBinding(Guid.NewGuid(), new List<IAction> { c.Action }, c.Conditions.ToList(), false,
                new MarketingCampaignInfo(Guid.NewGuid(), c.Action.TypeName, new ProgramInfo(BonusWallet, "Bonus club", null, null), BonusWallet), i)).ToList();
            // Runs last, so a test can override the order, the bindings or any other argument set
            // above.
            adjust?.Invoke(a);
        });

        /// <summary>
        /// Shortcut for campaigns that have no conditions.
        /// </summary>
        private static LoyaltyEngineContext Context(IEnumerable<OrderItem> items, params IAction[] actions) =>
            Context(items, actions.Select(a => (a, new ICondition[0])));

        /// <summary>
        /// Adds up TotalDiscount over every campaign named after the action's type, so two actions
        /// of one type in one context would be summed together. Increases come out as negative
        /// discounts.
        /// </summary>
        private static decimal Discount(LoyaltyResult result, IAction action) =>
            result.DiscountMarketingCampaigns.Where(c => c.Name == action.TypeName).Sum(c => c.TotalDiscount);

        /// <summary>
        /// The three combo lines total 570. A fixed price of 450 leaves 120 off; 10 percent is 57;
        /// half the cheapest line (120) is 60; half the dearest (300) is 150. Three positions at
        /// 100 save 270, and custom position prices take the size map's 90 each, saving 300. The
        /// order discount of 9 is 10 percent of the water's 90 alone, so the combo lines are kept
        /// out of it.
        /// </summary>
        [Theory]
        [InlineData("FixedPrice", 450, 120)]
        [InlineData("DiscountPercent", 10, 57)]
        [InlineData("CheapestProductDiscountPercent", 50, 60)]
        [InlineData("MostExpensiveProductDiscountPercent", 50, 150)]
        [InlineData("FixedPositionPrice", 100, 270)]
        [InlineData("FixedCustomPositionPrice", 0, 300)]
        public void ComboInTheOrderIsPricedByItsPriceTypeAndKeptFromLaterDiscounts(string priceType, decimal quantity, decimal discount)
        {
            var combo = Combo(priceType, quantity);
            var percent = Action("OrderPercentDiscount", "{\"DiscountPercent\":10}");
            var items = new[] { Item("BURGER", "Burgers", 300, combo, BurgerGroup), Item("FRIES", "Sides", 150, combo, SideGroup), Item("COLA", "Drinks", 120, combo, DrinkGroup), Item("WATER", "Drinks", 90) };

            var result = LoyaltyEngine.GetLoyaltyResult(Context(items, combo, percent));

            Assert.Equal(discount, Discount(result, combo));
            Assert.Equal(9m, Discount(result, percent));
        }

        [Fact]
        public void AutoPickerSuggestsTheCombosWorthMostAndAnIncompleteComboIsOfferedWithinItsLackingGroups()
        {
            // None of these items carries combo information, so the combo is not in the order yet
            // and the engine can only suggest assembling it.
            var combo = Combo();
            var burger = Item("BURGER", "Burgers", 300);
            var fries = Item("FRIES", "Sides", 150);
            var cola = Item("COLA", "Drinks", 120);

            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("WATER", "Drinks", 90), burger, fries, cola }, combo));

            // There is exactly one suggestion, at the fixed 450. Groups sorted by name (Burger,
            // Drink, Side) give burger, cola and fries, and the water is left out. No discount
            // operation is made for a combo that is not assembled.
            var assemble = Assert.Single(result.Operations.OfType<AssembleComboOperation>());
            Assert.Equal(450m, assemble.Price);
            Assert.Equal(new Guid?[] { burger.Id, cola.Id, fries.Id }, assemble.Groups.OrderBy(g => g.Key.Name).Select(g => g.Value));
            Assert.Empty(result.Operations.OfType<FixedSumDiscountOperation>());

            // Only the burger group is filled, so two groups are lacking. A limit of 2 lets the
            // engine offer the combo; a limit of 1 gives no operation at all.
            LoyaltyResult Offer(int lacking) => LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("BURGER", "Burgers", 300) }, Combo(extra: $",\"LackingGroupsToSuggest\":{lacking}")));
            Assert.Equal(450m, Assert.Single(Offer(2).Operations.OfType<ComboAvailableOperation>()).Price);
            Assert.Empty(Offer(1).Operations);
        }

        [Fact]
        public void SeveralCombosArePricedByTheSizeMapsAnySizeCellTheKeptSumAndTheProductsModification()
        {
            // A two-group combo whose burger product JSON is passed in, so each call can give it a
            // size map or a modification amount. The fries map only product size S.
            ComboAction Two(string type, decimal quantity, string burger) => (ComboAction)Action("Combo",
                $"{{\"PriceModificationType\":\"{type}\",\"PriceModificationQuantity\":{quantity},\"Groups\":[" +
                $"{{\"Id\":\"{BurgerGroup}\",\"Products\":[{{\"Type\":\"Category\",\"Mask\":\"Burgers\",{burger}}}]}}," +
                $"{{\"Id\":\"{SideGroup}\",\"Products\":[{{\"Type\":\"Product\",\"Mask\":\"FRIES\",\"SizeMap\":[{{\"ProductSize\":\"S\",\"Price\":50}}]}}]}}]}}");
            // Each group holds one line of two portions: burgers at 600 and fries at 300 in total.
            var groups = new Dictionary<Guid, OrderItem[]> { { BurgerGroup, new[] { Item("BURGER", "Burgers", 600, amount: 2) } }, { SideGroup, new[] { Item("FRIES", "Sides", 300, amount: 2) } } };
            // Cells for product sizes S and L, plus one with no product size that serves as the
            // any-size cell.
            var sizes = "\"SizeMap\":[{\"ProductSize\":\"S\",\"ComboSize\":\"M\",\"Price\":80},{\"ProductSize\":\"L\",\"ComboSize\":\"M\",\"Price\":100},{\"ComboSize\":\"M\",\"Price\":90}]";

            // Two burgers at the any-size cell's 90 and the two fries keeping their 300.
            Assert.Equal(480m, Two("FixedCustomPositionPrice", 0, sizes).CalculateComboPrice(groups, 0.01m, 2, false, "M").Price);
            // One combo of the two at 400 and the burger's 30.
            Assert.Equal(430m, Two("FixedPrice", 400, "\"PriceModificationAmount\":30").CalculateComboPrice(groups, 0.01m, 2, true, null).Price);
        }

        [Fact]
        public void PresentBonusGivesNoMoreGiftsThanTheWalletPays()
        {
            // Withdraws 300 from the wallet for each gift given.
            var present = Action("PresentBonus", "{\"Items\":[{\"Code\":\"CAKE\"}],\"WithdrawFromWalletOnUse\":true,\"WithdrawalMultiplier\":300}");
            var items = new[] { Item("CAKE", "Desserts", 250), Item("CAKE", "Desserts", 250), Item("WATER", "Drinks", 500) };

            // One gift for each 250 of the order, as far as the 420 in the wallet pays 300 a gift.
            var result = LoyaltyEngine.GetLoyaltyResult(Context(items, new[] { (present, new ICondition[] { new PerSum(250) }) }));

            // Two cakes are present, yet only one gift is given and a single 300 is withdrawn. No
            // further gift is even offered.
            Assert.Single(result.Operations.OfType<FreeProductOperation>());
            Assert.Equal(-300m, Assert.Single(result.Operations.OfType<AddMoneyInWalletOperation>()).Sum);
            Assert.Empty(result.Operations.OfType<OfferFreeProductOperation>());
        }

        [Fact]
        public void SpecialPriceGoesToTheCheapestMatchingPortionsWhichLaterDiscountsLeave()
        {
            // A fixed price of 100 goes to the cheapest coffee portion: the espresso at 150, not a
            // latte portion at 180.
            var special = Action("SpecialPrice", "{\"SpecialPriceType\":\"FixedPrice\",\"Value\":100,\"ProductsSelection\":\"Cheapest\",\"MaskItems\":[{\"Mask\":\"Coffee\",\"MaskType\":\"Category\"}]}");
            var percent = Action("OrderPercentDiscount", "{\"DiscountPercent\":10}");
            var items = new[] { Item("LATTE", "Coffee", 360, amount: 2), Item("ESPRESSO", "Coffee", 150), Item("CAKE", "Desserts", 250) };

            var result = LoyaltyEngine.GetLoyaltyResult(Context(items, special, percent));

            var operation = Assert.Single(result.Operations.OfType<FixedSumDiscountOperation>(), o => o.ActionId == special.Id);
            Assert.Equal(items[1].Id, operation.OrderItemId);
            // The espresso gets 150 - 100 = 50 off. The order discount then takes 10 percent of
            // 250 + 360 = 610, leaving the espresso line out.
            Assert.Equal(50m, operation.DiscountSum);
            Assert.Equal(61m, Discount(result, percent));
        }

        /// <summary>
        /// The soup costs 100. When the increase comes first, it adds 10 and the discount takes 10
        /// percent of 110, which is 11. When combined, the discount takes 10 first and the increase
        /// adds 10 percent of 90, which is 9.
        /// </summary>
        [Theory]
        [InlineData(false, 10, 11)]
        [InlineData(true, 9, 10)]
        public void PercentIncreaseComesBeforeTheDiscountsOrCombinedAfterThem(bool combine, decimal increase, decimal discount)
        {
            // bool.ToString gives "True" or "False", which is lowered to JSON's true or false.
            var raise = Action("OrderPercentIncrease", $"{{\"IncreasePercent\":10,\"CombineWithDiscounts\":{combine.ToString().ToLower()}}}");
            var percent = Action("OrderPercentDiscount", "{\"DiscountPercent\":10}");

            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("SOUP", "Soups", 100) }, percent, raise));

            Assert.Equal(-increase, Discount(result, raise));
            Assert.Equal(discount, Discount(result, percent));
        }

        [Fact]
        public void FixedSumsChangeTheOrderOncePerActivationNoFurtherThanItsSum()
        {
            var discount = Action("OrderFixedSumDiscount", "{\"DiscountSum\":100}");
            var increase = Action("OrderFixedSumIncrease", "{\"IncreaseSum\":15}");
            // Each campaign activates twice through the contextless condition below.
            var twice = new ICondition[] { new Activations(2) };

            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("SOUP", "Soups", 100), Item("BREAD", "Bread", 50) },
                new[] { (discount, twice), (increase, twice) }));

            // Twice 100 would be 200, but the discount is held to the order's 150; twice 15 raises
            // the order by 30. Both come as four FixedSumDiscountOperation entries and no
            // order-level change operation.
            Assert.Equal(150m, Discount(result, discount));
            Assert.Equal(-30m, Discount(result, increase));
            Assert.Empty(result.Operations.OfType<OrderFixedSumChangeOperation>());
            Assert.Equal(4, result.Operations.OfType<FixedSumDiscountOperation>().Count());
        }

        [Fact]
        public void IgnoreDiscountsDropsTheActionsThatChangeTheOrderSum()
        {
            // The combo, the percent discount and the fixed increase change the order sum; the
            // bonus top-up does not.
            var actions = new[] { Combo(), Action("OrderPercentDiscount", "{\"DiscountPercent\":10}"), Action("OrderFixedSumIncrease", "{\"IncreaseSum\":15}"),
                Action("AdditionalBonusFixedSum", "{\"BonusValue\":15}") };

            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("SOUP", "Soups", 100) }, actions.Select(a => (a, new ICondition[0])),
                a => a.DiscountsMode = DiscountsMode.IgnoreDiscounts));

            // In the ignore-discounts mode, only the bonus action yields an operation.
            Assert.Equal(actions[3].Id, Assert.Single(result.Operations).ActionId);
        }

        [Fact]
        public void AdditionalBonusTopsUpTheWalletOncePerActivation()
        {
            var bonus = Action("AdditionalBonusFixedSum", "{\"BonusValue\":15}");

            // Three activations of 15 come out as a single refill of 45, credited to the
            // campaign's wallet.
            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("SOUP", "Soups", 100) }, new[] { (bonus, new ICondition[] { new Activations(3) }) }));

            var refill = Assert.Single(result.BalanceOperations.OfType<RefillWalletInfo>());
            Assert.Equal(45m, refill.Sum);
            Assert.Equal(BonusWallet, Assert.Single(result.Operations.OfType<AddMoneyInWalletOperation>()).Wallet.Id);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ManualConditionIsListedAndHoldsOnlyWhenActivatedGivingTheDynamicDiscount(bool activated)
        {
            // A manual condition built directly, with its caption set from JSON. It is the
            // campaign's only condition.
            var manual = new ManualCondition { Id = Guid.NewGuid() };
            manual.Settings.FromString("{\"Caption\":\"Staff meal\"}");
            var dynamic = Action("DynamicDiscount", "{}");

            var context = Context(new[] { Item("SOUP", "Soups", 100) }, new[] { (dynamic, new ICondition[] { manual }) }, a =>
            {
                if (activated)
                    a.ActivatedManualConditions.Add(manual.Id);
            });
            // Set on the built context and keyed by the manual condition's id. It gives the amount
            // of the dynamic discount.
            context.DynamicDiscounts[manual.Id] = 35;

            var result = LoyaltyEngine.GetLoyaltyResult(context);

            // The condition is reported either way, with whether it was activated and that it
            // carries a dynamic discount. The 35 applies only when it was activated.
            var info = Assert.Single(result.DiscountMarketingCampaigns.SelectMany(c => c.ManualConditions));
            Assert.Equal(("Staff meal", activated, true), (info.Name, info.IsActivated, info.IsDynamicDiscount));
            Assert.Equal(activated ? 35m : 0m, Discount(result, dynamic));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SmsPushAndGuestCategoryComeOnlyAsTheOrderIsClosed(bool closing)
        {
            var category = Guid.NewGuid();
            var subscription = Guid.NewGuid();
            var sms = Action("SendSms", "{\"SmsText\":\"Thank you, {name}!\",\"SmsTtl\":\"01:00:00\"}");
            var push = Action("SendPush", $"{{\"PushText\":\"See you, {{name}}\",\"PushSubscriptionId\":\"{subscription}\"}}");
            var setCategory = Action("SetGuestCategory", $"{{\"GuestCategoryId\":\"{category}\"}}");

            var result = LoyaltyEngine.GetLoyaltyResult(Context(new[] { Item("SOUP", "Soups", 100) }, new[] { sms, push, setCategory }.Select(a => (a, new ICondition[0])), a =>
            {
                a.IsClosingOrder = closing;
                // Needed for the texts: GetSmsText fills the name from the guest in the data file.
                a.PrintService = new TestPrintService();
            }));

            // While the order stays open, none of the three actions yields an operation.
            if (!closing)
            {
                Assert.Empty(result.Operations);
                return;
            }
            Assert.Equal("Thank you, Anna!", Assert.Single(result.Operations.OfType<SendSmsOperation>()).SmsText);
            var pushOperation = Assert.Single(result.Operations.OfType<SendPushOperation>());
            Assert.Equal(("See you, Anna", (Guid?)subscription), (pushOperation.PushText, pushOperation.SubscriptionId));
            var change = Assert.Single(result.Operations.OfType<ChangeGuestCategoryOperation>());
            // The category change comes in Add mode with the configured category id.
            Assert.Equal((ChangeGuestCategoryOperation.ChangeCategoryMode.Add, category), (change.Mode, change.GuestCategoryId));
        }

        [Fact]
        public void ActionsRunInPriorityOrder()
        {
            var combo = Combo();
            // Listed in the order their operations are expected to come.
            var ordered = new[]
            {
                combo,
                Action("PresentBonus", "{\"Items\":[{\"Code\":\"CAKE\"}]}"),
                Action("OrderPercentIncrease", "{\"IncreasePercent\":5}"),
                Action("SpecialPrice", "{\"SpecialPriceType\":\"DiscountSum\",\"Value\":10,\"Priority\":2,\"MaskItems\":[{\"Mask\":\"LATTE\"}]}"),
                Action("OrderPercentDiscount", "{\"DiscountPercent\":10}"),
                Action("OrderFixedSumDiscount", "{\"DiscountSum\":20}"),
                Action("OrderPercentIncrease", "{\"IncreasePercent\":5,\"CombineWithDiscounts\":true}"),
                Action("OrderFixedSumIncrease", "{\"IncreaseSum\":5}"),
                Action("AdditionalBonusFixedSum", "{\"BonusValue\":15}"),
            };
            // Combo lines, a cake for the gift, a latte for the special price and water, so every
            // action has something to act on.
            var items = new[] { Item("BURGER", "Burgers", 300, combo, BurgerGroup), Item("FRIES", "Sides", 150, combo, SideGroup), Item("COLA", "Drinks", 120, combo, DrinkGroup),
                Item("CAKE", "Desserts", 250), Item("LATTE", "Coffee", 180), Item("WATER", "Drinks", 90) };
            // Bindings are passed in reverse, so binding order alone cannot make the test pass.
            var context = Context(items, Enumerable.Reverse(ordered).ToArray());

            // Checks the conditions and runs the action manager directly on the satisfied
            // bindings, taking its raw operations.
            var operations = new ActionManager(LoyaltyEngine.CheckActionsConditionsBindings(context).SatisfiedBindings.Values).GetOperations(context);

            // Distinct keeps first appearances, so each action's first operation must come after
            // those of every earlier action.
            Assert.Equal(ordered.Select(a => a.Id), operations.Select(o => o.ActionId).Distinct());
        }

        /// <summary>
        /// Always satisfied, activating its campaign a fixed number of times without looking at the
        /// order.
        /// </summary>
        private sealed class Activations : IContextlessCondition
        {
            private readonly int count;

            public Activations(int count) => this.count = count;

            public Guid Id { get; set; } = Guid.NewGuid();
            public ICampaignItemSettings Settings => null;
            public int Priority => 0;

            public IConditionCheckResult CheckCondition() => new ConditionCheckResult { IsSatisfied = true, ActivationsCount = count };
        }

        /// <summary>
        /// Activates once per whole step of the order's sum for discounts. The int cast truncates,
        /// so 620 over 250 gives 2, and less than one step gives 0 while still reporting the
        /// condition satisfied.
        /// </summary>
        private sealed class PerSum : IOrderCondition
        {
            private readonly decimal sum;

            public PerSum(decimal sum) => this.sum = sum;

            public Guid Id { get; set; } = Guid.NewGuid();
            public ICampaignItemSettings Settings => null;
            public int Priority => 0;

            public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo) =>
                new ConditionCheckResult { IsSatisfied = true, ActivationsCount = (int)(context.SumForDiscounts / sum) };
        }

        /// <summary>
        /// Renders a template by putting the guest's name for "{name}"; the engine asks for nothing else here.
        /// </summary>
        private sealed class TestPrintService : ILoyaltyEnginePrintService
        {
            public string GetSmsText(IOrderActionContext engineContext, string template) => template.Replace("{name}", engineContext.Guest.Name);
            /// <summary>
            /// Web hook texts are rendered the same way. The remaining members throw
            /// NotSupportedException, so any other call fails the test.
            /// </summary>
            public string GetWebHookText(IOrderActionContext engineContext, string template) => GetSmsText(engineContext, template);

            public string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations) => throw new NotSupportedException();
            public string GetUpsellingSuggestion(IOrderActionContext engineContext, string template) => throw new NotSupportedException();
            public string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation) => throw new NotSupportedException();
            public string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation) => throw new NotSupportedException();
            public string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards,
                ICollection<IPaymentBalanceInfo> userWallets, string template) => throw new NotSupportedException();
            public string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation) => throw new NotSupportedException();
            public string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation) => throw new NotSupportedException();
            public string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards,
                ICollection<IPaymentBalanceInfo> userWallets, string template) => throw new NotSupportedException();
            public string GetChequePreview(Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode, bool withGuest, ProgramType programType) =>
                throw new NotSupportedException();
            public string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action, ProgramType programType) => throw new NotSupportedException();
            public Type GetChequeModelType(IChequeAction action) => throw new NotSupportedException();
            public Type GetRazorTemplateModelType(IRazorTemplateAction action) => throw new NotSupportedException();
        }
    }
}
