/*
 * Tests that the loyalty engine's cheque, SMS, push, web hook, upsell and preview texts come out
 * right once rendered from action templates, and that the template models behave as expected.
 * Every test starts from the example context loaded from data/loyalty.json. Tests either run it
 * through LoyaltyEngine.GetLoyaltyResult or build a template model from it directly. The
 * Context(actions) overload replaces the example's campaigns, so a test sees only the templates it
 * creates. Expected amounts are built with Money, so the comparisons hold under whatever culture
 * formats the numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Framework.Common.Currency;
using Examples;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using LoyaltyProgramEngine.Razor;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using Xunit;
using Data = LoyaltyProgramEngine.Razor.Models.Data;

namespace Tests.Loyalty
{
    /// <summary>
    /// The cheque, SMS, push and web hook texts the engine's print service renders from the actions'
    /// Razor templates (through RazorPrintService and the RazorEngine replacement), and the rules of
    /// the template models.
    /// </summary>
    public class LoyaltyTemplatesTests
    {
        /// <summary>
        /// Read once per test class from the data folder next to the test binaries, and shared by
        /// every test; each Context call parses it afresh, so adjustments made in one test do not
        /// leak into another.
        /// </summary>
        private static readonly string Input = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "loyalty.json"));
        private static readonly Guid GuestId = new Guid("5f7c2a1e-0000-4000-8000-0000000000b1");
        private static readonly Guid BonusWallet = new Guid("5f7c2a1e-0000-4000-8000-0000000000d1");
        /// <summary>
        /// Shares the example's Razor service, so templates compiled by one test can be reused by
        /// the rest.
        /// </summary>
        private static readonly LoyaltyEnginePrintService Print = new LoyaltyEnginePrintService(LoyaltyExample.Razor);

        /// <summary>
        /// adjust runs on the arguments before the context is built; null keeps the example exactly
        /// as stored in the file.
        /// </summary>
        private static LoyaltyEngineContext Context(Action<LoyaltyEngineContextArguments> adjust = null) => LoyaltyExample.LoadContext(Input, adjust);

        /// <summary>
        /// The example with only these campaigns, each on the bonus wallet.
        /// </summary>
        private static LoyaltyEngineContext Context(params IAction[] actions) => Context(a => a.Bindings = actions.Select((action, i) =>
            new ActionConditionsBinding(Guid.NewGuid(), new List<IAction> { action }, new List<ICondition>(), false,
                new MarketingCampaignInfo(Guid.NewGuid(), action.TypeName, new ProgramInfo(BonusWallet, "Bonus club", null, null), BonusWallet), i)).ToList());

        /// <summary>
        /// N2 follows the current culture; the engine uses the same format, so 18 gives the same
        /// "18.00 …" style text on both sides of each comparison.
        /// </summary>
        private static string Money(decimal sum, string currency) => $"{sum:N2} {currency}";

        [Fact]
        public void ChequeCommentComesFromTheRefillPaymentAndPrintTemplatesForGuestAndAnonymous()
        {
            // Uses the file's own campaigns: a 5% refill, a payment and a print cheque, in that
            // order.
            var result = LoyaltyEngine.GetLoyaltyResult(Context());

            // Each cheque contributes its lines in campaign order inside one <doc>. The refill
            // adds 18 to 420, giving 438. The payment block still starts from 420 and takes 100,
            // leaving 320. So the payment cheque is built from the loaded balance, not the one
            // after the refill.
            Assert.Equal("<doc>" + string.Join(Environment.NewLine,
                $"Начислено {Money(18, "бонусов")} (5%) на «Bonus club»", $"Баланс: {Money(438, "бонусов")}",
                "Bonus club", $"Баланс: {Money(420, "бонусов")}", $"Оплачено: {Money(100, "бонусов")}", $"Остаток: {Money(320, "бонусов")}",
                "Thank you for coming, Anna!", "</doc>"), result.PrintableCommentXml);
            // With no guest, only the anonymous variant of the print template is rendered, and the
            // refill and payment blocks disappear.
            Assert.Equal("<doc>Thank you for coming!" + Environment.NewLine + "</doc>", LoyaltyEngine.GetLoyaltyResult(Context(a => a.Guest = null)).PrintableCommentXml);
        }

        [Fact]
        public void TemplateThatFailsToCompileGivesNoTextAndTheOthersStay()
        {
            // Refers to a member the cheque model lacks, so compiling this template fails.
            var broken = LoyaltyExample.CreateAction("PrintCheque", "{\"GuestChequeText\":\"@Model.NoSuchMember\"}");
            var note = LoyaltyExample.CreateAction("PrintCheque", "{\"GuestChequeText\":\"Hello, @Model.Guest.Name\"}");

            // The failing template adds no text and no exception, and the working one still
            // renders into the comment.
            Assert.Equal("<doc>Hello, Anna" + Environment.NewLine + "</doc>", LoyaltyEngine.GetLoyaltyResult(Context(broken, note)).PrintableCommentXml);
        }

        [Fact]
        public void SmsPushAndWebHookOperationsCarryTheirRenderedTemplates()
        {
            var sms = LoyaltyExample.CreateAction("SendSms", "{\"SmsText\":\"Hi, @Model.Guest.Name!\",\"SmsTtl\":\"01:00:00\"}");
            var push = LoyaltyExample.CreateAction("SendPush", $"{{\"PushText\":\"Bye, @Model.Guest.Name\",\"PushSubscriptionId\":\"{Guid.NewGuid()}\"}}");
            var refill = LoyaltyExample.CreateAction("RefillWalletPercent",
                "{\"RefillPercent\":10,\"Notifications\":{\"WalletNotificationType\":\"Sms\"},\"Push\":{\"UseCustom\":true}}");
            // DayLimit 300 allows the 100 paid in the first test.
            var pay = LoyaltyExample.CreateAction("Payment", "{\"DayLimit\":300}");
            var context = Context(sms, push, refill, pay);

            var result = LoyaltyEngine.GetLoyaltyResult(context);

            Assert.Equal("Hi, Anna!", Assert.Single(result.Operations.OfType<SendSmsOperation>()).SmsText);
            Assert.Equal("Bye, Anna", Assert.Single(result.Operations.OfType<SendPushOperation>()).PushText);
            // 420 + 133 = 553; the same text is expected on both the wallet notification and the
            // web hook.
            var refilled = $"Вам начислено {Money(133, "бонусов")} на «Bonus club». Баланс: {Money(553, "бонусов")}";
            Assert.Equal(refilled, Assert.Single(result.Operations.OfType<SendWalletNotificationOperation>()).NotificationText);
            Assert.Equal(refilled, Assert.Single(result.Operations.OfType<SendWebHookOperation>()).NotificationText);
            var payment = Assert.Single(result.Operations.OfType<CanPayFromBalanceOperation>());
            // The payment SMS is not stored on the operation; it is rendered on request from the
            // context and the CanPayFromBalanceOperation.
            Assert.Equal($"Оплачено {Money(100, "бонусов")} из «Bonus club». Остаток: {Money(320, "бонусов")}", Print.GetPayFromBalanceSmsText(context, payment));
        }

        [Fact]
        public void UpsellHintRendersOnTheOrder()
        {
            // The tip template is rendered against the context's guest and order; the example
            // order holds 7 items.
            Assert.Equal("Anna, a dessert with your 7 items?", Context().GetUpsellingTipText("@Model.Guest.Name, a dessert with your @Model.Order.Items.Count items?"));
        }

        [Fact]
        public void PreviewsRenderTheDefaultTemplatesOnSampleData()
        {
            var organization = new Organization("Cafe", JalneLioCurrencyHelper.DefaultCurrency, 0.01m, 2, null, null);
            // Empty settings make each action fall back to its default template, rendered on
            // sample values such as programName, guestName and 100.
            string Preview(string type, bool withGuest = true) => Print.GetChequePreview(organization,
                (IChequeAction)LoyaltyExample.CreateAction(type, "{}"), LoyaltyProgramEngine.Context.ChequeGenerationMode.Bill, withGuest, ProgramType.Money);

            var payment = string.Join(Environment.NewLine, "programName", $"Баланс: {Money(100, "р.")}", $"Оплачено: {Money(100, "р.")}", $"Остаток: {Money(0, "р.")}");
            Assert.Equal(payment, Preview("Payment"));
            // The certificate payment without a guest is expected to print the same block as the
            // guest payment.
            Assert.Equal(payment, Preview("CertificatePayment", false));
            Assert.Equal($"Начислено {Money(100, "р.")} (2%) на «programName»" + Environment.NewLine + $"Баланс: {Money(100, "р.")}", Preview("RefillWalletPercent"));
            // Only the start is checked here; the rest of this default template is left unchecked.
            Assert.StartsWith($"Дополнительно начислено {Money(100, "р.")}", Preview("AdditionalBonusFixedSum"));
            // The Razor template preview of a refill renders its notification text, not its cheque
            // text.
            Assert.Equal($"Вам начислено {Money(100, "р.")} на «programName». Баланс: {Money(100, "р.")}",
                Print.GetRazorTemplatePreview(organization, (IRazorTemplateAction)LoyaltyExample.CreateAction("RefillWalletPercent", "{}"), ProgramType.Money));
            Assert.Equal("Hi, guestName", Print.GetRazorTemplatePreview(organization,
                (IRazorTemplateAction)LoyaltyExample.CreateAction("SendSms", "{\"SmsText\":\"Hi, @Model.Guest.Name\"}"), ProgramType.Money));
        }

        [Fact]
        public void TryCompileReportsABrokenTemplate()
        {
            // The model type is taken from a Payment cheque action, so templates are compiled
            // against that model's members.
            var type = Print.GetChequeModelType((IChequeAction)LoyaltyExample.CreateAction("Payment", "{}"));

            // A failed compile returns the resource message; a successful one returns null.
            Assert.Equal(Resources.TemplateCompilationExceptionMessage, LoyaltyExample.Razor.TryCompile("@Model.NoSuchMember", type));
            Assert.Null(LoyaltyExample.Razor.TryCompile("@Model.PaymentSumWithCurrency", type));
        }

        [Fact]
        public void EncodedTemplateIsDecodedOnce()
        {
            var model = PrintChequeActionCheque.GetChequePreviewStatic(LoyaltyProgramEngine.Razor.Models.ChequeGenerationMode.Bill, null);

            // An HTML-encoded template is decoded once before rendering: "&amp;" becomes "&", and
            // "&amp;amp;" only drops to "&amp;".
            Assert.Equal("Tom & Jerry", LoyaltyExample.Razor.RunTemplate(model, "Tom &amp; Jerry"));
            Assert.Equal("Tom &amp; Jerry", LoyaltyExample.Razor.RunTemplate(model, "Tom &amp;amp; Jerry"));
        }

        [Fact]
        public void CountersAddTheNotSentOrdersOverTheKeptPeriodsOnly()
        {
            // Both Day and WeekBegin counters get the same stored values, so any difference in the
            // results comes from the model, not the data.
            var context = Context(a =>
            {
                foreach (var period in new[] { CounterPeriod.Day, CounterPeriod.WeekBegin })
                {
                    a.GuestCounters.Values[(GuestId, CounterMetric.OrdersSum, period)] = 1000;
                    a.GuestCounters.Values[(GuestId, CounterMetric.OrdersCount, period)] = 3;
                }
                // One unsent 500 order for the guest, which the counters should add on top of the
                // stored values.
                a.Transactions.NotSentOrders.Add((GuestId, DateTimeOffset.Now, 500));
            });
            var model = PrintChequeActionCheque.Create(context, new ConvertContext(context.Organization.Currency));

            // Day: 1000 + 500 = 1500 for the sum and 3 + 1 = 4 for the count, with the sum
            // formatted as money.
            Assert.Equal(1500m.MoneyToString(context.Organization.Currency), model.Counter(Data.CounterMetric.OrdersSum, Data.CounterPeriod.Day));
            Assert.Equal("4", model.Counter(Data.CounterMetric.OrdersCount, Data.CounterPeriod.Day));
            // WeekBegin reads 0 despite the stored 1000, and a metric never set also reads 0
            // rather than failing.
            Assert.Equal(0m, model.NumericCounter(Data.CounterMetric.OrdersSum, Data.CounterPeriod.WeekBegin));
            Assert.Equal(0m, model.NumericCounter(Data.CounterMetric.PayFromWallet, Data.CounterPeriod.Day));
        }

        [Fact]
        public void RefillBalanceComesFromTheGuestsActiveWalletOfTheProgram()
        {
            var inactive = new WalletInfo(Guid.NewGuid(), "Old club", ProgramType.Bonus, false);
            var context = Context(a =>
            {
                a.Wallets.Wallets.Add(inactive);
                // The guest gets a balance of 70 on the inactive wallet.
                a.Wallets.UserWallets.Add((GuestId, new UserWalletInfo(Guid.NewGuid(), inactive, 70)));
            });
            RefillWalletPercentActionCheque Cheque(WalletInfo wallet) =>
                RefillWalletPercentActionCheque.Create(context, new ConvertContext(context.Organization.Currency), 18, 5, wallet);

            var active = Cheque(context.GetWalletInfo(BonusWallet));
            var old = Cheque(inactive);

            // The active bonus wallet gives 420 → 438. The inactive wallet's 70 is ignored, so it
            // starts from 0 and ends at 18.
            Assert.Equal((420m, 438m), (active.BalanceBefore, active.BalanceAfter));
            Assert.Equal((0m, 18m), (old.BalanceBefore, old.BalanceAfter));
        }

        [Fact]
        public void GuestCategoriesAuthTypesAndDeliveryTypesConvert()
        {
            var model = PrintChequeActionCheque.Create(Context(), new ConvertContext(JalneLioCurrencyHelper.DefaultCurrency));
            // The example guest has exactly one category.
            Assert.Equal("Newcomer", Assert.Single(model.Guest.Categories).Name.ToEncodedString());

            var convert = new ConvertContext(JalneLioCurrencyHelper.DefaultCurrency);
            // Only the auth type varies; the other order fields are fillers for the conversion.
            Order Authed(AuthType auth) => new Order(Guid.NewGuid(), auth, "x", new List<OrderItem>(), DateTimeOffset.Now, null, 0, null, null, null, null, null, false);
            // Each engine auth type is expected to map to the Data enum member of the same name.
            Assert.Equal(new[] { Data.AuthType.CardNumber, Data.AuthType.Certificate, Data.AuthType.Email },
                new[] { AuthType.CardNumber, AuthType.Certificate, AuthType.Email }.Select(a => convert.ConvertOrGetConverted(Authed(a)).AuthType).ToArray());
            Assert.Equal(Data.DeliveryType.Common, convert.ConvertOrGetConverted(new Delivery { DeliveryType = DeliveryType.Common }).DeliveryType);
        }
    }
}
