/*
 * Holds everything the loyalty engine needs while it evaluates one order: the order's items and
 * running sums, the guest, referrer, certificate and coupons, the active campaign bindings, and
 * the operators that read wallets, counters, magnet cards and transactions not yet sent.
 * Conditions and actions reach it through the many narrow context interfaces it implements, so
 * each sees only its own view. For example, action and condition interfaces see only unclaimed
 * order items, while IOrderActionContext sees all of them. GetCopy makes a what-if copy with its
 * own item copies and empty caches, which CalcActionMultiplierWithDiscount uses to check a binding
 * again at another price. Overdraft limits and payment balances are cached per context instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context.Action;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using Iesi.Collections.Generic;

namespace LoyaltyProgramEngine.Context {
	/// <summary>
	/// Implements every context interface on one object, so a single instance is passed through
	/// condition checks and action execution, and each interface exposes its own subset of members.
	/// </summary>
	[Serializable]
	public class LoyaltyEngineContext : IOrderItemActionContext, ILoyaltyEngineContext, IGuestLoyaltyContext, ICertificateLoyaltyContext,
		ILoyaltyContext, IOrderActionContext, ICounterContext, IChequeCounterContext, IOverdraftContext, IGuestCounterLoyaltyContext, IOrderConditionContext,
		IManualConditionsContext {
		public const string LoggerName = "LoyaltyProgramEngine";

		public const string LoyaltyTraceLoggerName = "LoyaltyTrace";

		#region Private Fields & Properties

		/// <summary>
		/// Private copy of the caller's list, made with ToList in both constructors, so later
		/// changes to the caller's list do not change which campaigns this context runs.
		/// </summary>
		private readonly IList<ActionConditionsBinding> bindings;

		/// <summary>
		/// Bindings used only for overdraft calculation in GetOverdraftLimit, kept apart from the
		/// main bindings.
		/// </summary>
		private readonly IList<ActionConditionsBinding> overdraftBindings;

		/// <summary>
		/// Caches overdraft limits per campaign id, null results included, so
		/// CalculateOverdraftLimit runs at most once per campaign in this instance; a copy starts
		/// with an empty cache.
		/// </summary>
		private readonly Dictionary<Guid, decimal?> marketingCampaignInfoOverdraftCache = new Dictionary<Guid, decimal?>();

		private readonly IWalletOperator walletOperator;

		private readonly ITransactionsOperator transactionsOperator;

		private readonly IMagnetCardOperator magnetCardOperator;

		private readonly ICounterOperator<CounterMetric, decimal> counterGuestOperator;

		private readonly ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator;

		private readonly ICounterOperator<CounterMetric, decimal> counterUserWalletOperator;

		/// <summary>
		/// Keyed by wallet id in GetBalanceInfo and by certificate id in GetCertificateBalanceInfo,
		/// so both kinds of balance share this one dictionary; a copy starts empty.
		/// </summary>
		private readonly Dictionary<Guid, IPaymentBalanceInfo> paymentBalances = new Dictionary<Guid, IPaymentBalanceInfo>();

		/// <summary>
		/// Decides in NeedApplyAction whether SMS, push and guest category actions may run.
		/// </summary>
		private readonly bool isClosingOrder;
		#endregion Private Fields & Properties

		#region Public Constructor

		/// <summary>
		/// Creates context of execution
		/// </summary>
		public LoyaltyEngineContext(
			IMagnetCardOperator magnetCardOperator,
			IWalletOperator walletOperator,
			ITransactionsOperator transactionsOperator,
			ICounterOperator<CounterMetric, decimal> counterGuestOperator,
			ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator,
			ICounterOperator<CounterMetric, decimal> counterUserWalletOperator,
			IEnumerable<Guid> activatedManualConditions,
			Organization organization,
			Order order,
			IList<ActionConditionsBinding> bindings,
			IList<ActionConditionsBinding> overdraftBindings,
			ILog log,
			ILog loyaltyTraceLog,
			HashSet<Coupon> coupons,
			Guest guest,
			Delivery delivery,
			HashSet<Guid> campaignsAvailableForPayment,
			ChequeGenerationMode chequeGenerationMode,
			DiscountsMode discountsMode,
			Func<OfflineStatus> offlineStatusFunc,
			Certificate certificate,
			Guest referrer,
			ILoyaltyEnginePrintService loyaltyEnginePrintService,
			Action<FailedPaymentReason> logEventFunc,
			bool isLoyaltyTraceEnabled,
			bool isInfoEnabled,
			bool isExternal,
			bool isClosingOrder,
			Dictionary<Guid, decimal> dynamicDiscounts) {
			this.magnetCardOperator = magnetCardOperator ?? throw new ArgumentNullException(nameof(magnetCardOperator));
			this.transactionsOperator = transactionsOperator ?? throw new ArgumentNullException(nameof(transactionsOperator));
			this.walletOperator = walletOperator ?? throw new ArgumentNullException(nameof(walletOperator));
			this.counterGuestOperator = counterGuestOperator ?? throw new ArgumentNullException(nameof(counterGuestOperator));
			this.counterGuestLoyaltyOperator = counterGuestLoyaltyOperator ?? throw new ArgumentNullException(nameof(counterGuestLoyaltyOperator));
			this.counterUserWalletOperator = counterUserWalletOperator ?? throw new ArgumentNullException(nameof(counterUserWalletOperator));
			this.isClosingOrder = isClosingOrder;
			// ToList throws if a binding list is null, which stops construction before any other
			// state is set.
			this.bindings = bindings.ToList();
			this.overdraftBindings = overdraftBindings.ToList();
			IsExternal = isExternal;

			var mcInfos = bindings.Select(amc => amc.CampaignInfo).ToList();
			// Logs each distinct campaign once, or "<null>" when no bindings were passed.
			log.DebugFormat("Marketing campaigns are used: {0}.", mcInfos.Any() ? mcInfos.Select(mc => mc.ToString()).Distinct().Join(", ") : "<null>");

			Log = log;
			LoyaltyTraceLog = loyaltyTraceLog;
			// Sets the flag on the shared log object itself, so it also affects any other user of
			// that log.
			Log.IsInfoEnabled = isInfoEnabled;

			Organization = organization;
			ActivatedManualConditions = new HashSet<Guid>(activatedManualConditions);

			WorkedMarketingCampaigns = new List<MarketingCampaignInfo>();

			Order = order;
			// Items are converted with the organization's minimum denomination, and the payment
			// sum is then totalled from the converted items, not read from the order.
			OrderItems = LoyaltyOrderItemConverter.Convert(order.Items, Organization.MinimumDenomination);
			SumForPayment = OrderItems.Sum(i => i.SumForPayment);
			// Accrual sum starts equal to the payment sum, while SumForDiscounts starts from the
			// order's own after-discount sum, which already reflects manual discounts.
			SumAfterDiscount = SumForPayment;
			SumForDiscounts = order.SumAfterDiscount;

			// Collects the distinct combo source ids present in the order so combo conditions can
			// test membership directly.
			CombosInOrder = OrderItems
				.Where(oi => oi.ComboInformation != null)
				.Select(oi => oi.ComboInformation.ComboSourceId)
				.Distinct()
				.ToHashSet();

			// A new context starts with nothing rounded yet; the copy constructor carries
			// RoundedAmount over instead.
			Rounder = new PriceRounder(Organization.MinimumDenomination, 0m);

			Coupons = coupons;
			Guest = guest;
			Referrer = referrer;
			LoyaltyEnginePrintService = loyaltyEnginePrintService;

			Delivery = delivery;
			CampaignsAvailableForPayment = campaignsAvailableForPayment;
			ChequeGenerationMode = chequeGenerationMode;
			DiscountsMode = discountsMode;
			OfflineStatusFunc = offlineStatusFunc;
			LogEventFunc = logEventFunc;
			Certificate = certificate;
			IsLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
			RefillWalletOperations = new Dictionary<Guid, IList<AddMoneyInWalletOperation>>();
			DynamicDiscounts = dynamicDiscounts;
		}

		/// <summary>
		/// Copies only part of the state deeply: bindings, coupons, manual conditions, worked
		/// campaigns, combos, payment campaigns and order items get new collections, but Order,
		/// Guest, DynamicDiscounts and RefillWalletOperations stay shared with the source, so
		/// refill operations added on a copy appear on the original too.
		/// </summary>
		private LoyaltyEngineContext(LoyaltyEngineContext context) {
			magnetCardOperator = context.magnetCardOperator;
			isClosingOrder = context.isClosingOrder;
			IsCheckAllConditions = context.IsCheckAllConditions;
			PeriodsToLogOrderSums = context.PeriodsToLogOrderSums;
			CustomCounterSettingsOperator = context.CustomCounterSettingsOperator;
			transactionsOperator = context.transactionsOperator;
			walletOperator = context.walletOperator;
			counterGuestOperator = context.counterGuestOperator;
			counterGuestLoyaltyOperator = context.counterGuestLoyaltyOperator;
			counterUserWalletOperator = context.counterUserWalletOperator;
			bindings = context.bindings.ToList();
			overdraftBindings = context.overdraftBindings.ToList();
			IsExternal = context.IsExternal;

			Log = context.Log;
			LoyaltyTraceLog = context.LoyaltyTraceLog;

			Organization = context.Organization;
			ActivatedManualConditions = context.ActivatedManualConditions.ToHashSet();
			Coupons = context.Coupons.ToHashSet();
			Guest = context.Guest;
			Referrer = context.Referrer;
			Delivery = context.Delivery;
			WorkedMarketingCampaigns = context.WorkedMarketingCampaigns.ToList();

			Order = context.Order;
			// Each item is copied so a what-if price change on the copy leaves the original items
			// untouched.
			OrderItems = context.OrderItems.Select(i => i.GetCopy()).ToList();
			SumAfterDiscount = context.SumAfterDiscount;
			SumForPayment = context.SumForPayment;
			SumForDiscounts = context.SumForDiscounts;
			CombosInOrder = context.CombosInOrder.ToHashSet();

			// Null stays null here, which keeps the "no payment type restriction" meaning in
			// NeedApplyAction.
			CampaignsAvailableForPayment = context.CampaignsAvailableForPayment?.ToHashSet();
			ChequeGenerationMode = context.ChequeGenerationMode;
			DiscountsMode = context.DiscountsMode;
			OfflineStatusFunc = context.OfflineStatusFunc;
			LogEventFunc = context.LogEventFunc;
			Certificate = context.Certificate;
			Rounder = new PriceRounder(Organization.MinimumDenomination, context.Rounder.RoundedAmount);
			LoyaltyEnginePrintService = context.LoyaltyEnginePrintService;
			DynamicDiscounts = context.DynamicDiscounts;
			RefillWalletOperations = context.RefillWalletOperations;
		}

		#endregion Public Constructor

		public bool IsLoyaltyTraceEnabled { get; }

		public bool IsExternal { get; }

		/// <summary>
		/// Округлялка в контексте
		/// </summary>
		public PriceRounder Rounder { get; }

		public ILog Log { get; }

		public ILog LoyaltyTraceLog { get; set; }

		/// <summary>
		/// Pass-throughs to the main log, so callers can write guarded log calls without reaching
		/// for Log.
		/// </summary>
		public ILogInfo IfInfo => Log.IfInfo;

		public ILogDebug IfDebug => Log.IfDebug;

		public DateTime? GuestBirthday => Guest?.Birthday;

		/// <summary>
		/// Takes the later of the guest's stored last visit and the last order date from
		/// transactions not yet sent, so an order made offline already counts as a visit. Returns
		/// the available one when only one exists, and null without a guest.
		/// </summary>
		public DateTimeOffset? GuestLastVisitDate {
			get {
				if (Guest == null)
					return null;
				var notSentLastOrderDate = transactionsOperator.GetNotSentLastOrderDate(Guest.Id);
				if (notSentLastOrderDate == null)
					return Guest.LastVisitDate;
				if (Guest.LastVisitDate == null)
					return notSentLastOrderDate;
				return DateTimeUtils.Max(Guest.LastVisitDate.Value, notSentLastOrderDate.Value.DateTime);
			}
		}

		public DateTimeOffset? GuestRegisteredDate => Guest?.RegisteredDate;

		/// <summary>
		/// Same merge as GuestLastVisitDate, but it keeps the earlier date, so an unsent order can
		/// move the first order date back.
		/// </summary>
		public DateTimeOffset? GuestFirstOrderDate {
			get {
				if (Guest == null)
					return null;
				var notSentFirstOrderDate = transactionsOperator.GetNotSentFirstOrderDate(Guest.Id);
				if (notSentFirstOrderDate == null)
					return Guest.FirstOrderDate;
				if (Guest.FirstOrderDate == null)
					return notSentFirstOrderDate;
				return DateTimeUtils.Min(Guest.FirstOrderDate.Value, notSentFirstOrderDate.Value.DateTime);
			}
		}

		/// <summary>
		/// Активные маркетинговые кампании
		/// </summary>
		public IEnumerable<ActionConditionsBinding> Bindings => bindings;

		public IEnumerable<ActionConditionsBinding> OverdraftBindings => overdraftBindings;

		public IList<MarketingCampaignInfo> WorkedMarketingCampaigns { get; }

		public Order Order { get; }

		public IReadOnlyCollection<LoyaltyOrderItem> OrderItems { get; }

		/// <summary>
		/// Action and condition views return a new list of unclaimed items on every call, so adding
		/// to or removing from the result does not change the context.
		/// </summary>
		IList<LoyaltyOrderItem> IOrderItemActionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		IList<LoyaltyOrderItem> IOrderConditionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		/// <summary>
		/// Unlike the two views above, this one includes items already claimed by other actions.
		/// </summary>
		IList<LoyaltyOrderItem> IOrderActionContext.OrderItems => OrderItems.ToList();

		/// <summary>
		/// Сумма заказа для расчета оплаты.
		/// </summary>
		public decimal SumForPayment { get; set; }

		/// <summary>
		/// Величина, учитывающая ручные скидки после (относительно SumForPayment) для авторасчета скидок.
		/// </summary>
		public decimal SumForDiscounts { get; set; }

		/// <summary>
		/// Сумма заказа после применения скидок для начислений.
		/// </summary>
		public decimal SumAfterDiscount { get; set; }

		public ISet<Guid> CombosInOrder { get; }

		/// <summary>
		/// Without a guest the result is 0 and holdSum is 0, except for certificate programs, which
		/// are looked up by order id even with no guest.
		/// </summary>
		public decimal GetPayFromWalletTransactionsSumOrCount(ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum) {
			holdSum = 0;
			if (GuestId == null && programType != ProgramType.Certificate)
				return 0;
			return transactionsOperator.GetPayFromWalletTransactionsSumOrCount(Order.Id, programType, walletId, includeHoldSum, out holdSum);
		}

		/// <summary>
		/// Sums the overdraft over bindings for this campaign and over its base campaign's bindings
		/// when BaseCampaignId is set. The first result, even null, is cached under mcInfo.Id and
		/// returned on later calls without being recalculated.
		/// </summary>
		public decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo) {
			if (!marketingCampaignInfoOverdraftCache.TryGetValue(mcInfo.Id, out var overdraft)) {
				overdraft = LoyaltyEngine.CalculateOverdraftLimit(this, OverdraftBindings.Where(
					b => b.CampaignInfo == mcInfo || mcInfo.BaseCampaignId != null && mcInfo.BaseCampaignId == b.CampaignInfo.Id));

				marketingCampaignInfoOverdraftCache[mcInfo.Id] = overdraft;
			}

			return overdraft;
		}

		/// <summary>
		/// Необходимо ли выполнить действие с учетом выбранных типов оплаты
		/// </summary>
		public bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action) {
			// Payment actions are limited by the payment types the user picked. A null set allows
			// every campaign. Otherwise the campaign id, or for a campaign that can hold money its
			// hold campaign id, must be in the set. For example, a campaign with id A and hold
			// campaign H passes when the set holds only H.
			if (action is PaymentAction || action is CertificatePaymentAction) {
				var isNeedApplyAction = CampaignsAvailableForPayment == null ||
				                        CampaignsAvailableForPayment.Contains(campaignInfo.Id)
				                        || campaignInfo.CanHoldMoney && CampaignsAvailableForPayment.Contains(campaignInfo.HoldCampaignId.Value);

				if (!isNeedApplyAction) {
					var sb = new StringBuilder($"{campaignInfo.Id}");
					if (campaignInfo.CanHoldMoney)
						sb.Append($"({campaignInfo.HoldCampaignId})");

					Log.DebugFormat("Payment action from MC {0} is skipped due to selected MCs in the payment type: {1}.", sb, string.Join(" ", CampaignsAvailableForPayment));
				}

				return isNeedApplyAction;
			}

			// SMS, push and guest category changes have effects outside the order, so they run
			// only when the order is being closed; every other action is allowed.
			return !(action is SendSmsAction || action is SendPushAction || action is SetGuestCategoryAction ||
			         action is RemoveGuestCategoryAction) || isClosingOrder;
		}

		public IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }

		/// <summary>
		/// Groups top-up operations by wallet id, creating the list on the first operation for a
		/// wallet.
		/// </summary>
		public void AddRefillWalletOperation(AddMoneyInWalletOperation operation) {
			if (!RefillWalletOperations.ContainsKey(operation.Wallet.Id))
				RefillWalletOperations[operation.Wallet.Id] = new List<AddMoneyInWalletOperation>();
			RefillWalletOperations[operation.Wallet.Id].Add(operation);
		}

		public Delivery Delivery { get; }

		public Guest Guest { get; }

		public Guid? GuestId => Guest?.Id;

		public Guest Referrer { get; }

		public ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }

		/// <summary>
		/// Comes from the guest's ReferrerId, not from Referrer, so it can have a value even when
		/// Referrer is null.
		/// </summary>
		public Guid? ReferrerId => Guest?.ReferrerId;

		public Certificate Certificate { get; set; }

		public Guid? CertificateId => Certificate?.Id;

		public Organization Organization { get; set; }

		/// <summary>
		/// Промо-код, введенный в заказ
		/// </summary>
		public HashSet<Coupon> Coupons { get; }

		/// <summary>
		/// Активированные условия, запущенные вручную
		/// </summary>
		private HashSet<Guid> ActivatedManualConditions { get; }

		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

		/// <summary>
		/// Когда какие чеки печатать.
		/// </summary>
		public ChequeGenerationMode ChequeGenerationMode { get; }

		public Func<OfflineStatus> OfflineStatusFunc { get; }

		/// <summary>
		/// Asks the delegate on every read, so the answer follows the current status; with no
		/// delegate the context counts as online.
		/// </summary>
		public bool IsOffline => OfflineStatusFunc != null && OfflineStatusFunc().IsOffline;

		public Action<FailedPaymentReason> LogEventFunc { get; }

		public LoyaltyEngineContext GetCopy() {
			return new LoyaltyEngineContext(this);
		}

		/// <summary>
		/// Guest and user wallet counters come from separate operators; any other parent entity
		/// type throws ArgumentOutOfRangeException.
		/// </summary>
		public decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType,
			Guid parentEntityId,
			CounterMetric metric, CounterPeriod period) {
			switch (parentEntityType) {
				case CounterParentEntityType.Guest:
					return counterGuestOperator.GetCounterValue(parentEntityId, metric, period);
				case CounterParentEntityType.UserWallet:
					return counterUserWalletOperator.GetCounterValue(parentEntityId, metric, period);
				default:
					throw new ArgumentOutOfRangeException(nameof(parentEntityType), parentEntityType, null);
			}
		}

		/// <summary>
		/// Loyalty counters are always read for the whole time, whatever period a condition may use
		/// elsewhere.
		/// </summary>
		public decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId) {
			return counterGuestLoyaltyOperator.GetCounterValue(guestId, metricId, CounterPeriod.AllTime);
		}

		public WalletInfo GetWalletInfo(Guid walletId) {
			return walletOperator.GetWalletInfo(walletId);
		}

		public string GetSmsText(string template) {
			return LoyaltyEnginePrintService.GetSmsText((IOrderActionContext)this, template);
		}

		public string GetPushText(string template) {
			return LoyaltyEnginePrintService.GetWebHookText((IOrderActionContext)this, template);
		}

		public string GetUpsellingTipText(string template) {
			return LoyaltyEnginePrintService.GetUpsellingSuggestion(this, template);
		}

		public IList<WalletInfo> GetWallets() {
			return walletOperator.GetWallets();
		}

		/// <summary>
		/// Needs a guest id and throws without one. The lookup goes through GetOrAdd keyed by
		/// wallet id in paymentBalances.
		/// </summary>
		public IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId) {
			if (guestId == null)
				throw new LoyaltyProgramEngineException("Guest and is null while call to GetBalanceInfo");

			return paymentBalances.GetOrAdd(
				walletId,
				wId => walletOperator.GetBalanceSource(walletId, guestId, CertificateId));
		}

		/// <summary>
		/// Needs a certificate on the context, while guestId may be null. The entry is keyed by
		/// certificateId, but the balance is fetched with the context's own CertificateId.
		/// </summary>
		public IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId) {
			if (Certificate == null)
				throw new LoyaltyProgramEngineException("Certificate is null while call to GetCertificateBalanceInfo");

			return paymentBalances.GetOrAdd(
				certificateId,
				wId => walletOperator.GetBalanceSource(walletId, guestId, CertificateId));
		}

		public bool GuestHasCategory(Guid categoryId) {
			return Guest != null && Guest.Categories.ContainsKey(categoryId);
		}

		public bool ReferrerHasCategory(Guid categoryId) {
			return Referrer != null && Referrer.Categories.ContainsKey(categoryId);
		}

		/// <summary>
		/// Unlike the counter and transaction helpers, which return 0 without a guest, these wallet
		/// and card lookups throw.
		/// </summary>
		public IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive) {
			if (Guest == null)
				throw new LoyaltyProgramEngineException("Guest is null while call to GetBalanceInfos");
			return walletOperator.GetUserWallets(Guest.Id, includeInactive);
		}

		public IList<MagnetCard> GetMagnetCards() {
			if (Guest == null)
				throw new LoyaltyProgramEngineException("Guest is null while call to GetMagnetCards");
			return magnetCardOperator.GetMagnetCards(Guest.Id);
		}

		/// <summary>
		/// With no guest there are no unsent orders to count, so both helpers return 0.
		/// </summary>
		public decimal GetNotSentOrdersSum(CounterPeriod counterPeriod) {
			if (GuestId == null)
				return 0;
			return transactionsOperator.GetNotSentCloseOrderTransactionsSum(GuestId.Value, counterPeriod);
		}

		public int GetNotSentOrdersCount(CounterPeriod counterPeriod) {
			if (GuestId == null)
				return 0;
			return transactionsOperator.GetNotSentCloseOrderTransactionsCount(GuestId.Value, counterPeriod);
		}

		public int GetNotSentRefillCount(Guid userWalletId) {
			return transactionsOperator.GetNotSentRefillWalletFromOrderTransactionsCount(userWalletId);
		}

		public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId) {
			return transactionsOperator.GetNotSentPayFromWalletTransactions(userWalletId);
		}

		public bool IsCurrentOrderClosed() {
			return transactionsOperator.IsOrderClosed(Order.Id);
		}

		/// <summary>
		/// Requires an order; the result is just whether the id was among the activated manual
		/// conditions given at construction.
		/// </summary>
		public bool GetManualConditionActivated(Guid manualConditionId) {
			if (ActivatedManualConditions == null)
				throw new LoyaltyProgramEngineException("Call to GetManualConditionActivated method while it is not supported.");
			if (Order == null)
				throw new LoyaltyProgramEngineException("Order is null while call to GetManualConditionActivated.");
			return ActivatedManualConditions.Contains(manualConditionId);
		}

		/// <summary>
		/// Выбранные пользователем типы оплаты (из пэйнеля)
		/// </summary>
		public HashSet<Guid> CampaignsAvailableForPayment { get; private set; }

		public string ActivatedManualConditionsAsStr => ActivatedManualConditions.AsString();

		public DiscountsMode DiscountsMode { get; private set; }

		/// <summary>
		/// Warns about combo items whose ComboSourceId matches no combo action id in the bindings.
		/// It only logs and checks the raw order items, not the converted ones.
		/// </summary>
		public void CheckComboSources() {
			if (!Order.Items.Any()) return;

			var comboActions = Bindings.SelectMany(x => x.Actions).OfType<BaseComboAction>().Select(s => s.Id).ToList();
			var missedComboSources = Order.Items.Where(x => x.ComboInformation != null && !comboActions.Contains(x.ComboInformation.ComboSourceId))
				.Select(x => x.ComboInformation.ComboSourceId).Distinct().ToList();

			if(missedComboSources.Any())
				Log.Warn($"Wrong ComboSourceId(s) [{string.Join(", ", missedComboSources)}] in order {Order.Id}. ");
		}
		/// <summary>
		/// Single throws when the campaign is not among the worked campaigns or appears more than
		/// once; a blank name falls back to the id text.
		/// </summary>
		public string GetMarketingCampaignName(Guid campaignId) {
			var mc = WorkedMarketingCampaigns.Single(wmc => wmc.Id == campaignId);
			return string.IsNullOrWhiteSpace(mc.Name) ? mc.Id.ToString() : mc.Name;
		}

		public bool IsCheckAllConditions { get; set; }

		/// <summary>
		/// Периоды, за которые суммы заказов выводятся в чек.
		/// </summary>
		public CounterPeriodsMask PeriodsToLogOrderSums { get; set; }

		/// <summary>
		/// Настройки пользовательских счётчиков; без них пользовательские счётчики выключены.
		/// </summary>
		public ICustomCounterSettingsOperator CustomCounterSettingsOperator { get; set; }

		/// <summary>
		/// Both checks are false when no settings operator was assigned, which keeps custom
		/// counters off by default.
		/// </summary>
		public bool AreCustomCountersEnabled() {
			return CustomCounterSettingsOperator != null && CustomCounterSettingsOperator.AreCustomCountersEnabled();
		}

		public bool IsCustomCounterReady(OrderHistoryPeriod period) {
			return CustomCounterSettingsOperator != null && CustomCounterSettingsOperator.IsCustomCounterReady(period);
		}

		public IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems => OrderItems;

		public IList<LoyaltyOrderItem> AvailableOrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		/// <summary>
		/// Builds a new LinkedHashSet on each access, in the order the HashSet enumerates its
		/// coupons.
		/// </summary>
		LinkedHashSet<Coupon> IBaseOrderContext.Coupons => new LinkedHashSet<Coupon>(Coupons);

		public bool IsSplitBill => Order.IsSplitBill;

		/// <summary>
		/// Guests without a registration source, and orders with no guest, both give Unknown.
		/// </summary>
		public SourceOfChange RegistrationSource => Guest?.RegistrationSource ?? SourceOfChange.Unknown;

		public string GetWebHookText(string template) {
			return LoyaltyEnginePrintService.GetWebHookText((IOrderActionContext)this, template);
		}

		/// <summary>
		/// Сумма заказа, оплаченная бонусами.
		/// </summary>
		public decimal SumPaidByBonuses => OrderItems.Sum(i => i.SumPayedByBonuses);

		/// <summary>
		/// Wallet top-ups are kept per wallet; other operations need no bookkeeping here.
		/// </summary>
		public void AddOperation(BaseOperation operation) {
			if (operation is AddMoneyInWalletOperation addMoneyInWalletOperation)
				AddRefillWalletOperation(addMoneyInWalletOperation);
		}

		/// <summary>
		/// An order item action stays actual while some order item is not yet claimed by an action.
		/// </summary>
		public bool IsOrderItemActionStillActual(Guid actionId) {
			// The action id is not consulted: any unclaimed item keeps every order item action
			// actual.
			return OrderItems.Any(i => !i.Claimed);
		}

		/// <summary>
		/// The present bonus actions bound with the condition.
		/// </summary>
		public IReadOnlyCollection<IAction> GetPresentBonusActions(Guid conditionId) {
			return Bindings.Where(b => b.Conditions.Any(c => c.Id == conditionId))
				.SelectMany(b => b.Actions.OfType<PresentBonusAction>())
				.ToList();
		}

		/// <summary>
		/// How many times the action's binding would apply if the item cost <paramref name="newPrice"/>:
		/// its conditions are checked again on a copy of this context with that price, and an
		/// unsatisfied binding gives 0.
		/// </summary>
		public int CalcActionMultiplierWithDiscount(LoyaltyOrderItem affectedOrderItem, decimal newPrice, IAction action) {
			// The binding is found by the action it contains; an action that belongs to no active
			// binding gives 0.
			var binding = Bindings.FirstOrDefault(b => b.Actions.Contains(action));
			if (binding == null)
				return 0;
			// Works on a copy so the original item, sums and caches stay as they were.
			var copy = GetCopy();
			var item = copy.OrderItems.Single(i => i.Id == affectedOrderItem.Id);
			// The price change is taken off both order-level sums. For example, an item at 500
			// with a new price of 400 gives a change of 100, so a SumForDiscounts of 1200 becomes
			// 1100. A higher new price gives a negative change and raises the sums instead.
			var change = item.SumForDiscounts - newPrice;
			item.SumForDiscounts = newPrice;
			copy.SumForDiscounts -= change;
			copy.SumAfterDiscount -= change;
			// Checks this one binding again on the copy; the multiplier is returned only if every
			// condition result is satisfied.
			var checkedBinding = LoyaltyEngine.GetMarketingCampaignActionConditionBindings(copy, new[] { binding }).Single();
			return checkedBinding.CheckResults.All(r => r.Value.IsSatisfied) ? checkedBinding.Multiplier : 0;
		}
	}
}
