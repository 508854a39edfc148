/*
 * Runs the loyalty engine on an order read from a JSON file and prints what it decided.
 * LoadContext turns the JSON into an organization, an order, an optional guest, wallets with
 * balances, the order's wallet payments and campaign bindings. It puts all of these into
 * LoyaltyEngineContextArguments, lets an optional callback change them, and builds the context
 * through Create. The in-memory operator classes answer the engine's queries about wallets, unsent
 * transactions, counters and magnetic cards from lists and dictionaries that the caller fills. A
 * single static Razor print service renders the cheque templates for every context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Framework.Common.Currency;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Razor;
using LoyaltyProgramEngine.Reflection;
using LoyaltyProgramEngine.WalletOperations;
using Newtonsoft.Json.Linq;

namespace Examples
{
    /// <summary>
    /// loyalty &lt;input.json&gt;: plays the loyalty server's part for the engine (002). It reads an
    /// order, a guest with wallets and the campaigns from the file, hands the engine in-memory
    /// operators over that data, runs GetLoyaltyResult and prints the operations, campaign totals and
    /// the cheque comment the engine's print service renders from the actions' templates.
    /// </summary>
    public static class LoyaltyExample
    {
        /// <summary>
        /// Compiles each template once per process and runs it (the engine's print service goes through it).
        /// </summary>
        public static readonly IPrintService Razor = new RazorPrintService(false, false, false);

        /// <summary>
        /// args[0] is the command name and args[1] is the input file; the usage text is printed and
        /// 2 returned when the file is missing.
        /// </summary>
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe loyalty <input.json>");
                return 2;
            }
            var context = LoadContext(File.ReadAllText(args[1]));
            var result = LoyaltyEngine.GetLoyaltyResult(context);
            // Discount totals are formatted in the organization's currency, which is built from
            // the input in LoadContext.
            var currency = context.Organization.Currency;

            Console.WriteLine("Operations:");
            foreach (var operation in result.Operations)
                Console.WriteLine("  " + operation);
            Console.WriteLine("Campaigns:");
            foreach (var campaign in result.DiscountMarketingCampaigns)
                Console.WriteLine($"  {campaign.Name}: discount {campaign.TotalDiscount.MoneyToString(currency)}, {campaign.Operations.Count} operation(s)");
            Console.WriteLine("Wallets:");
            // A negative Sum is printed as a debit and any other value as a top-up, without its
            // sign: -15.5 prints "debit 15.5" and 20 prints "top-up 20".
            foreach (var info in result.BalanceOperations.OfType<RefillWalletInfo>())
                Console.WriteLine($"  {info.BalanceInfo.Wallet.ProgramName}: {(info.Sum < 0 ? "debit" : "top-up")} {Math.Abs(info.Sum):0.##}");
            // These are the wallets the guest may pay from, each with its limit; offline ones are
            // marked.
            foreach (var info in result.BalanceOperations.OfType<PaymentFromBalanceInfo>())
                Console.WriteLine($"  {info.BalanceInfo.Wallet.ProgramName}: may pay {info.PaymentLimit}{(info.IsOffline ? " offline" : "")}");
            Console.WriteLine("Cheque:");
            // This is the cheque comment that the print service rendered from the actions'
            // templates.
            Console.WriteLine(result.PrintableCommentXml);
            return 0;
        }

        /// <summary>
        /// Builds the engine's context from the example input (see data/loyalty.json).
        /// </summary>
        public static LoyaltyEngineContext LoadContext(string json, Action<LoyaltyEngineContextArguments> adjust = null)
        {
            var input = JObject.Parse(json);
            var org = input["organization"];
            // The denomination and digit count from the input are given twice: once to the
            // Currency (its third and fourth arguments) and once to the Organization itself.
            var organization = new Organization((string)org["name"],
                new Currency((string)org["currencyIso"], (string)org["currencyName"], (int)org["decimalPartLength"], (decimal)org["minimumDenomination"]),
                (decimal)org["minimumDenomination"], (int)org["decimalPartLength"], null, null);

            var orderJson = input["order"];
            // An item that has "modifierOf" becomes a modifier of the item with that id, and any
            // other item becomes a product. "combo", "paidByBonuses" and "paidByMoneyWallet" may
            // be absent, and the two paid sums then default to 0.
            var items = orderJson["items"].Select(i => new OrderItem(
                i["modifierOf"] == null ? OrderItem.OrderItemType.ProductItem : OrderItem.OrderItemType.Modifier,
                (Guid)i["id"], (Guid?)i["modifierOf"], ComboInformation(i["combo"]), (string)i["code"], (string)i["name"], (string)i["category"],
                (string)i["size"], (decimal)i["amount"], (decimal)i["sum"], null, null, null,
                (decimal?)i["paidByBonuses"] ?? 0, (decimal?)i["paidByMoneyWallet"] ?? 0, false)).ToList();
            // The order is authorised by card number and dated now, and its sum is the total of
            // its items' SumAfterDiscount.
            var order = new Order((Guid)orderJson["id"], AuthType.CardNumber, null, items, DateTimeOffset.Now, null,
                items.Sum(i => i.SumAfterDiscount), null, null, null, (int?)orderJson["number"], null, false);

            var guestJson = input["guest"];
            // Without a "guest" object the guest is null, so no balances are attached below;
            // missing "categories" gives an empty list.
            var guest = guestJson == null ? null : new Guest((Guid)guestJson["id"], null, (string)guestJson["name"], (string)guestJson["lastName"],
                Sex.NotSpecified, null, null,
                (guestJson["categories"] ?? new JArray()).Select(c => new GuestCategory((Guid)c["id"], (string)c["name"])).ToList(),
                null, null, SourceOfChange.Pos);

            var wallets = new InMemoryWalletOperator();
            foreach (var w in input["wallets"] ?? new JArray())
            {
                // The program type is parsed by its enum member name, and "isInteger" defaults to
                // false.
                var wallet = new WalletInfo((Guid)w["id"], (string)w["program"],
                    (ProgramType)Enum.Parse(typeof(ProgramType), (string)w["programType"]), true)
                { IsInteger = (bool?)w["isInteger"] ?? false };
                wallets.Wallets.Add(wallet);
                // A balance is recorded only when there is a guest and the wallet has a
                // "userWalletId"; it is then paired with the guest's id.
                if (guest != null && w["userWalletId"] != null)
                    wallets.UserWallets.Add((guest.Id, new UserWalletInfo((Guid)w["userWalletId"], wallet, (decimal)w["balance"])));
            }

            var transactions = new InMemoryTransactionsOperator();
            // Each payment refers to a wallet by id, and an unknown id gives a null wallet.
            // "count" defaults to 0 and "hold" to false.
            foreach (var p in orderJson["walletPayments"] ?? new JArray())
                transactions.WalletPayments.Add((order.Id, wallets.GetWalletInfo((Guid)p["walletId"]), (decimal)p["sum"], (int?)p["count"] ?? 0, (bool?)p["hold"] ?? false));

            // Each campaign becomes one binding whose priority index is its position in the
            // "campaigns" array. Every binding gets no conditions and a new id on each load, and
            // "stopFurtherExecution" defaults to false.
            var bindings = (input["campaigns"] ?? new JArray()).Select((c, index) =>
            {
                var walletId = (Guid?)c["walletId"];
                var wallet = wallets.Wallets.FirstOrDefault(w => w.Id == walletId);
                // A campaign whose walletId matches no wallet gets a null program, but it keeps
                // the walletId itself.
                var program = wallet == null ? null : new ProgramInfo(wallet.Id, wallet.ProgramName, null, null);
                var campaign = new MarketingCampaignInfo((Guid)c["id"], (string)c["name"], program, walletId);
                // The settings object is passed to the action as its JSON text.
                var actions = c["actions"].Select(a => CreateAction((string)a["type"], a["settings"].ToString(), (Guid?)a["id"])).ToList();
                return new ActionConditionsBinding(Guid.NewGuid(), actions, new List<ICondition>(), (bool?)c["stopFurtherExecution"] ?? false, campaign, index);
            }).ToList();

            var arguments = new LoyaltyEngineContextArguments
            {
                Organization = organization,
                Order = order,
                Guest = guest,
                Wallets = wallets,
                Transactions = transactions,
                Bindings = bindings,
                IsClosingOrder = (bool?)orderJson["closing"] ?? false,
                ChequeGenerationMode = (ChequeGenerationMode)Enum.Parse(typeof(ChequeGenerationMode), (string)input["chequeGenerationMode"] ?? "None"),
            };
            // This lets a caller change any argument, such as counters, IsOffline or the print
            // service, after the input is read and before the context is built.
            adjust?.Invoke(arguments);
            return arguments.Create();
        }

        /// <summary>
        /// The combo an order item was put into: the combo, its source (the combo action) and group.
        /// </summary>
        private static OrderItem.ComboItemInformation ComboInformation(JToken combo) => combo == null ? null :
            new OrderItem.ComboItemInformation((Guid)combo["id"], (Guid)combo["source"], (Guid)combo["group"], (string)combo["size"]);

        /// <summary>
        /// An action by its type name without the "Action" suffix, with its settings from JSON.
        /// </summary>
        public static IAction CreateAction(string type, string settingsJson, Guid? id = null)
        {
            // The action type is found by its short name and created through its parameterless
            // constructor.
            var action = (IAction)Activator.CreateInstance(ActionConditionsTypesContainer.Instance.BaseActions[type]);
            // An action without an id in the input gets a new one.
            action.Id = id ?? Guid.NewGuid();
            action.Settings.FromString(settingsJson);
            return action;
        }
    }

    /// <summary>
    /// What the caller hands the engine's context; the operators are in-memory ones over the input.
    /// </summary>
    public sealed class LoyaltyEngineContextArguments
    {
        public Organization Organization;
        public Order Order;
        public Guest Guest;
        /// <summary>
        /// These default operators are empty; LoadContext replaces Wallets and Transactions with
        /// the ones it filled.
        /// </summary>
        public InMemoryWalletOperator Wallets = new InMemoryWalletOperator();
        public InMemoryTransactionsOperator Transactions = new InMemoryTransactionsOperator();
        /// <summary>
        /// The counters start empty, so every counter the engine reads is 0 until a value is set.
        /// </summary>
        public InMemoryCounterOperator<CounterMetric> GuestCounters = new InMemoryCounterOperator<CounterMetric>();
        public InMemoryCounterOperator<Guid> GuestLoyaltyCounters = new InMemoryCounterOperator<Guid>();
        public InMemoryCounterOperator<CounterMetric> UserWalletCounters = new InMemoryCounterOperator<CounterMetric>();
        public List<ActionConditionsBinding> Bindings = new List<ActionConditionsBinding>();
        public List<ActionConditionsBinding> OverdraftBindings = new List<ActionConditionsBinding>();
        public List<Guid> ActivatedManualConditions = new List<Guid>();
        /// <summary>
        /// This is left null unless the caller sets it, and it is passed to the context as it is.
        /// </summary>
        public HashSet<Guid> CampaignsAvailableForPayment;
        public ChequeGenerationMode ChequeGenerationMode = ChequeGenerationMode.None;
        public DiscountsMode DiscountsMode = DiscountsMode.None;
        public bool IsLoyaltyTraceEnabled;
        public bool IsClosingOrder;
        public bool IsOffline;
        public Certificate Certificate;
        /// <summary>
        /// Create passes this list's Add method to the context, so the failed payment reasons it
        /// reports are collected here.
        /// </summary>
        public readonly List<jalneLio.Common.FailedPaymentReason> FailedPayments = new List<jalneLio.Common.FailedPaymentReason>();
        /// <summary>
        /// Every arguments object shares the one static Razor service.
        /// </summary>
        public ILoyaltyEnginePrintService PrintService = new LoyaltyEnginePrintService(LoyaltyExample.Razor);

        public LoyaltyEngineContext Create()
        {
            // The magnetic card operator is a new empty one, the coupon set and the final
            // dictionary are empty, and the loggers are keyed by the engine's types. The
            // offline-status lambda reads IsOffline each time it is called, not when Create runs.
            return new LoyaltyEngineContext(new InMemoryMagnetCardOperator(), Wallets, Transactions, GuestCounters, GuestLoyaltyCounters,
                UserWalletCounters, ActivatedManualConditions, Organization, Order, Bindings, OverdraftBindings,
                DaldeZaLogManager.GetLogger(typeof(LoyaltyEngine)), DaldeZaLogManager.GetLogger(typeof(LoyaltyEngineContext)),
                new HashSet<Coupon>(), Guest, null, CampaignsAvailableForPayment, ChequeGenerationMode, DiscountsMode,
                () => new OfflineStatus(IsOffline), Certificate, null, PrintService, FailedPayments.Add,
                IsLoyaltyTraceEnabled, false, false, IsClosingOrder, new Dictionary<Guid, decimal>());
        }
    }

    /// <summary>
    /// The programs' wallets and the guests' balances in them, held in memory.
    /// </summary>
    public sealed class InMemoryWalletOperator : IWalletOperator
    {
        public readonly List<WalletInfo> Wallets = new List<WalletInfo>();
        /// <summary>
        /// Each balance is paired with the id of the guest it belongs to.
        /// </summary>
        public readonly List<(Guid GuestId, UserWalletInfo Balance)> UserWallets = new List<(Guid, UserWalletInfo)>();
        public readonly List<CertificateInfo> Certificates = new List<CertificateInfo>();

        /// <summary>
        /// Returns null for an unknown wallet id.
        /// </summary>
        public WalletInfo GetWalletInfo(Guid walletId) => Wallets.FirstOrDefault(w => w.Id == walletId);

        /// <summary>
        /// Returns a copy, so changing the returned list leaves Wallets as it is.
        /// </summary>
        public IList<WalletInfo> GetWallets() => Wallets.ToList();

        public void AddGuestToProgram(Guid walletId, Guid guestId)
        {
            // A guest who already has a balance in the wallet keeps it; otherwise a zero balance
            // with a new id is added.
            if (GetBalanceSource(walletId, guestId) == null)
                UserWallets.Add((guestId, new UserWalletInfo(Guid.NewGuid(), GetWalletInfo(walletId), 0)));
        }

        /// <summary>
        /// A certificate is matched first, by its id and wallet. With no certificateId no
        /// certificate matches, since a Guid never equals a null Guid?, so the guest's balance in
        /// the wallet is returned. If guestId is also null, or nothing matches, the result is null.
        /// </summary>
        public IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId = null, Guid? certificateId = null) =>
            (IPaymentBalanceInfo)Certificates.FirstOrDefault(c => c.Id == certificateId && c.Wallet.Id == walletId) ?? UserWallets.Where(u => u.GuestId == guestId && u.Balance.Wallet.Id == walletId).Select(u => u.Balance).FirstOrDefault();

        public IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive) =>
            UserWallets.Where(u => u.GuestId == guestId && (includeInactive || u.Balance.Wallet.IsActive)).Select(u => (IPaymentBalanceInfo)u.Balance).ToList();
    }

    /// <summary>
    /// The transactions the host has not yet sent to the loyalty server (none unless added), and the
    /// wallet payments already made on orders.
    /// </summary>
    public sealed class InMemoryTransactionsOperator : ITransactionsOperator
    {
        /// <summary>
        /// These are the closed orders not yet sent, as guest, date and sum.
        /// </summary>
        public readonly List<(Guid GuestId, DateTimeOffset Date, decimal Sum)> NotSentOrders = new List<(Guid, DateTimeOffset, decimal)>();
        /// <summary>
        /// Each entry is a user wallet id; a wallet refilled twice appears twice.
        /// </summary>
        public readonly List<Guid> NotSentRefills = new List<Guid>();
        public readonly List<(Guid UserWalletId, DateTimeOffset Date, decimal Sum)> NotSentPayments = new List<(Guid, DateTimeOffset, decimal)>();
        public readonly HashSet<Guid> ClosedOrders = new HashSet<Guid>();
        /// <summary>
        /// The paid sum, for an integer wallet also the units, and whether it is still on hold.
        /// </summary>
        public readonly List<(Guid OrderId, WalletInfo Wallet, decimal Sum, int Count, bool IsHold)> WalletPayments = new List<(Guid, WalletInfo, decimal, int, bool)>();

        /// <summary>
        /// A days value of zero or less means no date limit. Otherwise only orders strictly later
        /// than now minus days count: with 7, an order from 8 days ago is left out.
        /// </summary>
        private IEnumerable<(Guid GuestId, DateTimeOffset Date, decimal Sum)> Orders(Guid guestId, int days) =>
            NotSentOrders.Where(o => o.GuestId == guestId && (days <= 0 || o.Date > DateTimeOffset.Now.AddDays(-days)));

        /// <summary>
        /// Each period becomes a rolling window of a fixed number of days, so WeekBegin and
        /// MonthBegin count the same days as Week and Month rather than from the start of the week
        /// or month. Any other period, AllTime included, gives 0, which means no limit.
        /// </summary>
        private static int Days(CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.Day: return 1;
                case CounterPeriod.Week: case CounterPeriod.WeekBegin: return 7;
                case CounterPeriod.Month: case CounterPeriod.MonthBegin: return 31;
                case CounterPeriod.Quarter: return 92;
                case CounterPeriod.Year: return 366;
                default: return 0;
            }
        }

        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod period) => Orders(guestId, Days(period)).Sum(o => o.Sum);
        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, int periodInDays) => Orders(guestId, periodInDays).Sum(o => o.Sum);
        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod period) => Orders(guestId, Days(period)).Count();
        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, int periodInDays) => Orders(guestId, periodInDays).Count();
        /// <summary>
        /// Returns null when the guest has no unsent orders, because Max over an empty sequence of
        /// nullable values is null.
        /// </summary>
        public DateTimeOffset? GetNotSentLastOrderDate(Guid guestId) => Orders(guestId, 0).Select(o => (DateTimeOffset?)o.Date).Max();
        public DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId) => Orders(guestId, 0).Select(o => (DateTimeOffset?)o.Date).Min();
        public bool IsOrderClosed(Guid orderId) => ClosedOrders.Contains(orderId);
        public int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId) => NotSentRefills.Count(id => id == userWalletId);

        /// <summary>
        /// Only AllTime, Day, Week and Month are filled. AllTime maps to 0 days and so sums all of
        /// the user wallet's unsent payments.
        /// </summary>
        public IDictionary<CounterPeriod, LoyaltyProgramEngine.Actions.TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId) =>
            new[] { CounterPeriod.AllTime, CounterPeriod.Day, CounterPeriod.Week, CounterPeriod.Month }.ToDictionary(p => p, p =>
            {
                var payments = NotSentPayments.Where(t => t.UserWalletId == userWalletId && (Days(p) == 0 || t.Date > DateTimeOffset.Now.AddDays(-Days(p)))).ToList();
                return new LoyaltyProgramEngine.Actions.TransactionsSumInfo(payments.Sum(t => t.Sum), payments.Count);
            });

        public decimal GetPayFromWalletTransactionsSumOrCount(Guid orderId, ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
        {
            // The wallet (or else the program type's wallets) is debited: the sum, or an integer wallet's units, comes back negative.
            var payments = WalletPayments.Where(p => p.OrderId == orderId && (walletId != null ? p.Wallet.Id == walletId : programType == null || p.Wallet.ProgramType == programType))
                .Select(p => (Value: -(p.Wallet.IsInteger ? p.Count : p.Sum), p.IsHold)).ToList();
            // holdSum always holds the held part, whether or not includeHoldSum is set. For a held
            // 100 and an unheld 50 on a money wallet, holdSum is -100 and the result is -50, or
            // -150 with includeHoldSum.
            holdSum = payments.Where(p => p.IsHold).Sum(p => p.Value);
            return payments.Where(p => includeHoldSum || !p.IsHold).Sum(p => p.Value);
        }
    }

    /// <summary>
    /// Counter values by entity, metric and period, held in memory (0 when not set).
    /// </summary>
    public sealed class InMemoryCounterOperator<TKey> : ICounterOperator<TKey, decimal>
    {
        /// <summary>
        /// The key is the entity id, the metric and the period.
        /// </summary>
        public readonly Dictionary<(Guid, TKey, CounterPeriod), decimal> Values = new Dictionary<(Guid, TKey, CounterPeriod), decimal>();

        public decimal GetCounterValue(Guid parentEntityId, TKey metric, CounterPeriod period) =>
            Values.TryGetValue((parentEntityId, metric, period), out var value) ? value : 0;
    }

    public sealed class InMemoryMagnetCardOperator : IMagnetCardOperator
    {
        public readonly Dictionary<Guid, List<MagnetCard>> Cards = new Dictionary<Guid, List<MagnetCard>>();

        /// <summary>
        /// A guest without cards gets a new empty list that is not stored in Cards.
        /// </summary>
        public IList<MagnetCard> GetMagnetCards(Guid guestId) => Cards.TryGetValue(guestId, out var cards) ? cards : new List<MagnetCard>();
    }
}
