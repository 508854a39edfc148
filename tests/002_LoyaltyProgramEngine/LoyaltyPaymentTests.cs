/*
 * Tests for payment offers from a wallet or a certificate, using the example data without its
 * combo items and without two campaigns. Pay loads the context, can replace the settings of the
 * "Pay with bonuses" payment action and apply more edits, keeps the list of failed-payment
 * reasons, runs the engine and returns the single payment offer or null. Within one test each call
 * to Pay overwrites the result and failed fields, so assertions on them refer to the call just
 * before. The helpers Overdraft, SetBalance and Binding set up offline mode, the bonus wallet's
 * balance and extra campaign bindings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Examples;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Loyalty
{
    /// <summary>
    /// Payments from the wallet and from a certificate on the example order: after the free cake it
    /// costs 510 (two lattes at 180 with a syrup at 30 each, water at 90); the bonus wallet holds 420.
    /// The burger menu and the order discount are left out of it.
    /// </summary>
    public class LoyaltyPaymentTests
    {
        /// <summary>
        /// The data file is trimmed once per class; each Pay call still builds a new context from
        /// this text.
        /// </summary>
        private static readonly string Input = WithoutComboAndOrderDiscount(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "loyalty.json")));
        private static readonly Guid Latte = new Guid("5f7c2a1e-0000-4000-8000-0000000000a2");
        private static readonly Guid Syrup = new Guid("5f7c2a1e-0000-4000-8000-0000000000a3");
        private static readonly Guid Water = new Guid("5f7c2a1e-0000-4000-8000-0000000000a4");
        private static readonly Guid Stamps = new Guid("5f7c2a1e-0000-4000-8000-0000000000d2");
        private static readonly Guid BonusUserWallet = new Guid("5f7c2a1e-0000-4000-8000-0000000000e1");

        private static string WithoutComboAndOrderDiscount(string json)
        {
            var input = JObject.Parse(json);
            // ToList takes a snapshot before removal, because removing tokens while iterating over
            // their parent would break the enumeration.
            input["order"]["items"].Where(i => i["combo"] != null).ToList().ForEach(i => i.Remove());
            input["campaigns"].Where(c => (string)c["name"] == "Burger menu" || (string)c["name"] == "Fifty off the order").ToList().ForEach(c => c.Remove());
            return input.ToString();
        }

        /// <summary>
        /// Set by Pay and read by the assertions that follow it.
        /// </summary>
        private LoyaltyResult result;
        /// <summary>
        /// The callback keeps the arguments' own list, so the reasons added during the run can be
        /// read after GetLoyaltyResult.
        /// </summary>
        private List<FailedPaymentReason> failed;

        /// <summary>
        /// Runs the example with the paying campaign's settings replaced; the payment offered, if any.
        /// </summary>
        private CanPayFromBalanceOperation Pay(string settings, Action<LoyaltyEngineContextArguments> adjust = null)
        {
            var context = LoyaltyExample.LoadContext(Input, a =>
            {
                // Null keeps the settings from the data file; any other value replaces them as a
                // whole, so "{}" gives the defaults.
                if (settings != null)
                    PayingBinding(a).Actions.OfType<PaymentAction>().Single().Settings.FromString(settings);
                adjust?.Invoke(a);
                failed = a.FailedPayments;
            });
            result = LoyaltyEngine.GetLoyaltyResult(context);
            // SingleOrDefault returns null when nothing is offered and throws if more than one
            // offer appears.
            return result.Operations.OfType<CanPayFromBalanceOperation>().SingleOrDefault();
        }

        private static ActionConditionsBinding PayingBinding(LoyaltyEngineContextArguments a) =>
            a.Bindings.Single(b => b.CampaignInfo.Name == "Pay with bonuses");

        private static ActionConditionsBinding Binding(MarketingCampaignInfo campaign, string type, string settings) =>
            new ActionConditionsBinding(Guid.NewGuid(), new List<IAction> { LoyaltyExample.CreateAction(type, settings) }, new List<ICondition>(), false, campaign, 0);

        /// <summary>
        /// Turns on offline mode and adds one EnableOverdraft binding for each settings string, all
        /// tied to the paying campaign.
        /// </summary>
        private static Action<LoyaltyEngineContextArguments> Overdraft(params string[] settings) => a =>
        {
            a.IsOffline = true;
            a.OverdraftBindings.AddRange(settings.Select(s => Binding(PayingBinding(a).CampaignInfo, "EnableOverdraft", s)));
        };

        private static void SetBalance(LoyaltyEngineContextArguments a, decimal balance) =>
            a.Wallets.UserWallets.Single(u => u.Balance.Id == BonusUserWallet).Balance.Balance = balance;

        [Fact]
        public void ExamplePaysHalfTheOrderFromTheBonusWalletLeavingOutTheDrinks()
        {
            var operation = Pay(null);

            // 255 is half of 510, and it is taken as 225 of the 360 in lattes plus the 30 for
            // syrup, with nothing from the water.
            Assert.Equal(255m, operation.PaymentLimit.Sum);
            Assert.Equal(new Dictionary<Guid, decimal> { { Latte, 225m }, { Syrup, 30m } }, operation.PaidItems);
            Assert.Equal(BonusUserWallet, operation.UserWalletId);
            Assert.False(operation.AllowMinusBalance);
            var info = Assert.Single(result.BalanceOperations.OfType<PaymentFromBalanceInfo>());
            Assert.Equal(new Guid("5f7c2a1e-0000-4000-8000-0000000000f5"), info.MarketingCampaignId);
            Assert.Equal(255m, info.PaymentLimit.Sum);
            Assert.Equal(BonusUserWallet, info.BalanceInfo.Id);
        }

        [Fact]
        public void PayableSumIsTheLeastOfBalanceAllowedProductsPercentAndWhatIsLeftOfEachPeriodLimit()
        {
            // The results are 420 from the balance, 360 when only the lattes are allowed, and 51
            // for 10% of 510.
            Assert.Equal(420m, Pay("{}").PaymentLimit.Sum);
            Assert.Equal(360m, Pay("{\"WhatToPay\":\"OnlySelected\",\"MaskItems\":[{\"Mask\":\"Coffee\",\"MaskType\":\"Category\"}]}").PaymentLimit.Sum);
            Assert.Equal(51m, Pay("{\"PaymentLimitPercent\":10}").PaymentLimit.Sum);
            foreach (var (limit, period) in new[] { ("DayLimit", CounterPeriod.Day), ("WeekLimit", CounterPeriod.Week), ("MonthLimit", CounterPeriod.Month) })
            {
                // 250 counted by the server and 20 paid but not yet sent leave 30 of 300.
                var operation = Pay($"{{\"{limit}\":300}}", a =>
                {
                    a.UserWalletCounters.Values[(BonusUserWallet, CounterMetric.PayFromWallet, period)] = 250;
                    a.Transactions.NotSentPayments.Add((BonusUserWallet, DateTimeOffset.Now, 20));
                });
                Assert.Equal(30m, operation.PaymentLimit.Sum);
            }
        }

        [Fact]
        public void NothingPayableReportsWhyAndANegativeBalanceMayBeAllowed()
        {
            // A day counter of 300 already fills a day limit of 300, so there is nothing left to
            // pay.
            Assert.Null(Pay("{\"DayLimit\":300}", a => a.UserWalletCounters.Values[(BonusUserWallet, CounterMetric.PayFromWallet, CounterPeriod.Day)] = 300));
            Assert.Equal(FailedPaymentReason.LimitExceeded, Assert.Single(failed));
            Assert.Null(Pay("{}", a => SetBalance(a, 0)));
            Assert.Equal(FailedPaymentReason.InsufficientBalance, Assert.Single(failed));
            Assert.Null(Pay("{\"WhatToPay\":\"OnlySelected\",\"MaskItems\":[{\"Mask\":\"Pizza\",\"MaskType\":\"Category\"}]}"));
            Assert.Equal(FailedPaymentReason.NothingToPay, Assert.Single(failed));

            // With a negative balance allowed, a zero balance no longer caps the payment, and the
            // whole 510 is offered.
            var operation = Pay("{\"AllowMinusBalance\":true}", a => SetBalance(a, 0));
            Assert.Equal(510m, operation.PaymentLimit.Sum);
            Assert.True(operation.AllowMinusBalance);
        }

        [Fact]
        public void IntegerWalletPaysWholeItemsDearestFirstWithinItsUnitsAndThePercent()
        {
            // Swaps the bonus campaign for a campaign on the stamps wallet that has no conditions.
            CanPayFromBalanceOperation PayWithStamps(string settings) => Pay(null, a =>
            {
                a.Bindings.Remove(PayingBinding(a));
                a.Bindings.Add(Binding(new MarketingCampaignInfo(Guid.NewGuid(), "Pay with stamps", null, Stamps), "Payment", settings));
            });

            // Three stamps pay both lattes and the water.
            var operation = PayWithStamps("{}");
            // Count is the number of whole items paid (180 + 180 + 90 = 450). The syrups at 30 are
            // left out because the lattes and the water cost more.
            Assert.Equal(3, operation.PaymentLimit.Count);
            Assert.Equal(new Dictionary<Guid, decimal> { { Latte, 360m }, { Water, 90m } }, operation.PaidItems);
            // Half the order (255) pays for one latte only.
            operation = PayWithStamps("{\"PaymentLimitPercent\":50}");
            // A second latte would make 360, which is more than the 255 allowed, so only one is
            // paid.
            Assert.Equal(1, operation.PaymentLimit.Count);
            Assert.Equal(180m, operation.PaymentLimit.Sum);
        }

        [Fact]
        public void OfflineTheOverdraftLessPaymentsNotSentCapsThePaymentInsteadOfTheBalance()
        {
            // Adds one payment of 30 that has not been sent, dated 40 days back, and the expected
            // sums show it is still subtracted from the overdraft.
            Action<LoyaltyEngineContextArguments> Offline(decimal balance, params string[] overdrafts) => a =>
            {
                Overdraft(overdrafts)(a);
                SetBalance(a, balance);
                a.Transactions.NotSentPayments.Add((BonusUserWallet, DateTimeOffset.Now.AddDays(-40), 30));
            };

            // Offline with no overdraft binding, nothing is offered even though the balance is
            // 420.
            Assert.Null(Pay("{}", Offline(420)));
            Assert.Equal(FailedPaymentReason.OverdraftLimitExceeded, Assert.Single(failed));
            // The overdraft of 100 less the 30 not sent gives 70, and a balance of 10 does not
            // lower it.
            var operation = Pay("{}", Offline(10, "{\"Sum\":100}"));
            Assert.Equal(70m, operation.PaymentLimit.Sum);
            Assert.True(operation.IsOffline);
            Assert.True(operation.AllowMinusBalance);
            Assert.Equal(510m, Pay("{}", Offline(10, "{\"Sum\":100}", "{\"Mode\":\"EnabledWithoutLimit\"}")).PaymentLimit.Sum);
            // In this mode the limit is the last known balance, so 200 − 30 = 170.
            Assert.Equal(170m, Pay("{}", Offline(200, "{\"Mode\":\"EnableWithLastKnownBalanceSum\"}")).PaymentLimit.Sum);
        }

        [Fact]
        public void OverdraftLimitAddsTheBindingsOfTheCampaignAndItsBaseCampaign()
        {
            MarketingCampaignInfo campaign = null;
            var context = LoyaltyExample.LoadContext(Input, a =>
            {
                var baseCampaign = PayingBinding(a).CampaignInfo;
                // The branch campaign names the paying campaign as its base and shares its wallet.
                campaign = new MarketingCampaignInfo(Guid.NewGuid(), "Branch", null, baseCampaign.WalletId, baseCampaignId: baseCampaign.Id);
                a.OverdraftBindings.Add(Binding(campaign, "EnableOverdraft", "{\"Sum\":100}"));
                a.OverdraftBindings.Add(Binding(baseCampaign, "EnableOverdraft", "{\"Sum\":50}"));
                a.OverdraftBindings.Add(Binding(baseCampaign, "EnableOverdraft", "{\"Mode\":\"EnabledWithLimit\"}"));
                a.OverdraftBindings.Add(Binding(new MarketingCampaignInfo(Guid.NewGuid(), "Other", null, null), "EnableOverdraft", "{\"Sum\":1000}"));
            });

            // 100 from the branch plus 50 from its base gives 150. The limit mode without a sum
            // adds nothing, and the unrelated campaign's 1000 is ignored.
            Assert.Equal(150m, context.GetOverdraftLimit(campaign));
        }

        [Fact]
        public void CertificatePaysOnlyWithACertificateWhoseBalanceIsInTheCampaignsWallet()
        {
            var certificateId = Guid.NewGuid();
            var wallet = new WalletInfo(Guid.NewGuid(), "Gift card", ProgramType.Certificate, true);
            CanPayFromBalanceOperation PayWithCertificate(bool withCertificate, bool withBalance) => Pay(null, a =>
            {
                a.Bindings.Remove(PayingBinding(a));
                a.Bindings.Add(Binding(new MarketingCampaignInfo(Guid.NewGuid(), "Gift card", null, wallet.Id), "CertificatePayment", "{\"PaymentLimitPercent\":50}"));
                a.Wallets.Wallets.Add(wallet);
                if (withBalance)
                    a.Wallets.Certificates.Add(new CertificateInfo(certificateId, wallet, 1000));
                if (withCertificate)
                    a.Certificate = new Certificate(certificateId, "GC-1", null);
            });

            // An offer needs both the certificate on the context and its balance in the campaign's
            // wallet; without either one, Pay returns null.
            Assert.Null(PayWithCertificate(false, true));
            Assert.Null(PayWithCertificate(true, false));
            var operation = PayWithCertificate(true, true);
            Assert.Equal(certificateId, operation.CertificateId);
            Assert.Null(operation.UserWalletId);
            // The balance is 1000, so the 50% limit gives 255 of 510.
            Assert.Equal(255m, operation.PaymentLimit.Sum);
            // A copy for a trial calculation keeps the certificate and its balance.
            var copy = LoyaltyExample.LoadContext(Input, a =>
            {
                a.Wallets.Certificates.Add(new CertificateInfo(certificateId, wallet, 1000));
                a.Certificate = new Certificate(certificateId, "GC-1", null);
            }).GetCopy();
            // Reads the balance from the copy to show it carries the certificate balance over.
            Assert.Equal(1000m, copy.GetCertificateBalanceInfo(null, certificateId, wallet.Id).Balance);
        }

        [Fact]
        public void PaymentsNeedingGuestVerificationComeAfterTheOthers()
        {
            var result = LoyaltyEngine.GetLoyaltyResult(LoyaltyExample.LoadContext(Input, a =>
            {
                var campaign = PayingBinding(a).CampaignInfo;
                // The binding that needs verification is inserted first, yet its offer is expected
                // to come after the other one.
                a.Bindings.Insert(0, Binding(new MarketingCampaignInfo(Guid.NewGuid(), "A verified", null, campaign.WalletId), "Payment", "{\"NeedVerifyGuest\":true}"));
            }));

            var payments = result.Operations.OfType<CanPayFromBalanceOperation>().ToList();
            Assert.Equal(new[] { false, true }, payments.Select(p => p.NeedVerifyGuest));
            Assert.Equal(new[] { false, true }, result.BalanceOperations.OfType<PaymentFromBalanceInfo>().Select(p => p.NeedGuestVerification));
        }
    }
}
