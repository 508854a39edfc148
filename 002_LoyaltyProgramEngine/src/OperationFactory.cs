using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// Creates the operations of one action of one applied binding: each operation gets the action's
	/// id and the binding's campaign; operations on order items change those items' sums in the context.
	/// </summary>
	public class OperationFactory : IPaymentOperationFactory
	{
		private readonly ILoyaltyContext context;
		private readonly ICheckedActionConditionsBinding binding;
		private readonly IAction action;

		public OperationFactory(ILoyaltyContext context, ICheckedActionConditionsBinding binding, IAction action)
		{
			this.context = context ?? throw new ArgumentNullException(nameof(context));
			this.binding = binding ?? throw new ArgumentNullException(nameof(binding));
			this.action = action ?? throw new ArgumentNullException(nameof(action));
		}

		public MarketingCampaignInfo CampaignInfo => binding.CampaignInfo;

		/// <summary>
		/// The wallet of the campaign's program.
		/// </summary>
		public Guid? WalletId => CampaignInfo.WalletId;

		/// <summary>
		/// How many times the binding's conditions allow the action.
		/// </summary>
		public int Multiplier => binding.Multiplier;

		public bool HasHappyHourOrderItemCondition => binding.HasHappyHourOrderItemCondition;

		public ISet<Guid> HappyHourSatisfiedOrderItems => binding.HappyHourSatisfiedOrderItems;

		public string LogPrefix => $"{CampaignInfo.Name}, {action.LogDescription}: ";

		private Guid? GuestId => (context as IGuestContext)?.GuestId;

		private Guid OrderId => (context as IBaseOrderContext)?.Order?.Id ?? Guid.Empty;

		/// <summary>
		/// The guest the action works on: the referrer when the action says so, else the guest.
		/// </summary>
		private Guid? AffectedGuestId => AffectedGuest == Conditions.AffectedGuest.Referrer ? (context as IGuestContext)?.ReferrerId : GuestId;

		private AffectedGuest AffectedGuest => (action as IAffectReferrer)?.AffectedGuest ?? Conditions.AffectedGuest.Guest;

		public T UpdateMarketingCampaignInfo<T>(T operation) where T : BaseOperation
		{
			operation?.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		/// <summary>
		/// The item for free: its whole sum is the discount, and the item is taken from the order
		/// (no later item action sees it, and its sums drop to zero).
		/// </summary>
		public FreeProductOperation CreateFreeProductOperation(LoyaltyOrderItem orderItem, string commentSuffix)
		{
			var discount = orderItem.SumForDiscounts;
			var operation = new FreeProductOperation(orderItem.SourceItemId, discount, orderItem.Amount,
				$"{CampaignInfo.Name} {commentSuffix}".Trim(), CampaignInfo.Id, GuestId, OrderId, action.Id);
			orderItem.Claimed = true;
			orderItem.SumForDiscounts -= discount;
			orderItem.SumForPayment = Math.Max(0, orderItem.SumForPayment - discount);
			if (context is IBaseOrderContext orderContext)
				orderContext.SumAfterDiscount -= discount;
			return UpdateMarketingCampaignInfo(operation);
		}

		/// <summary>
		/// An offer to pick one of the products for free; none when there is nothing to offer.
		/// </summary>
		public OfferFreeProductOperation CreateOfferFreeProductOperation(string caption, List<PresentItem> freeProducts)
		{
			if (freeProducts == null || freeProducts.Count == 0)
				return null;
			return UpdateMarketingCampaignInfo(new OfferFreeProductOperation(caption, freeProducts, action.Id));
		}

		/// <summary>
		/// A top-up (or, with a negative sum, a debit) of the affected guest's wallet in the campaign's
		/// program. None without a guest or wallet, or when the wallet already had the day's
		/// <paramref name="maxSupplementsPerDay"/> top-ups (counting those not yet sent, and, with
		/// <paramref name="addSupplementsInMarketingCampaignInfo"/>, those made in this calculation).
		/// </summary>
		public AddMoneyInWalletOperation CreateAddMoneyInWalletOperation(decimal sum, int? maxSupplementsPerDay,
			SendNotificationsSettings notifications, SendPushSettings push = null, bool addSupplementsInMarketingCampaignInfo = false,
			bool nullifyBeforeRefill = false)
		{
			var guestId = AffectedGuestId;
			if (guestId == null || WalletId == null || !(context is IGuestContext guestContext))
				return null;
			var wallet = guestContext.GetWalletInfo(WalletId.Value);
			if (wallet == null)
				return null;
			if (maxSupplementsPerDay.HasValue && context is IOrderActionContext orderContext)
			{
				var balance = guestContext.GetBalanceInfo(guestId, WalletId.Value);
				var done = balance == null ? 0 : orderContext.GetSupplementsDone(balance.Id);
				if (addSupplementsInMarketingCampaignInfo && orderContext.RefillWalletOperations.TryGetValue(wallet.Id, out var made))
					done += made.Count(op => op.GuestId == guestId);
				if (done >= maxSupplementsPerDay.Value)
				{
					context.Log.InfoFormat("{0}the wallet {1} of guest {2} had {3} of {4} top-ups today: no top-up.",
						LogPrefix, wallet.Id, guestId, done, maxSupplementsPerDay);
					return null;
				}
			}
			notifications = notifications ?? SendNotificationsSettings.DoNotSent;
			push = push ?? SendPushSettings.DoNotSent;
			return UpdateMarketingCampaignInfo(new AddMoneyInWalletOperation(sum, guestId.Value, action.Id, nullifyBeforeRefill, wallet,
				notifications.UseCustomNotification, notifications.WalletNotificationType, notifications.Text,
				push.UseCustom, push.Text, push.SubscriptionId));
		}

		/// <summary>
		/// Takes the category from the affected guest; none without that guest.
		/// </summary>
		public ChangeGuestCategoryOperation CreateRemoveGuestCategoryOperation(Guid guestCategoryId)
		{
			var guestId = AffectedGuestId;
			if (guestId == null)
				return null;
			return UpdateMarketingCampaignInfo(new ChangeGuestCategoryOperation(
				ChangeGuestCategoryOperation.ChangeCategoryMode.Remove, guestCategoryId, guestId.Value, action.Id, AffectedGuest));
		}

		public UpsaleOperation CreateUpsaleOperation(string suggestionText, IEnumerable<string> productCodes)
		{
			return UpdateMarketingCampaignInfo(new UpsaleOperation(suggestionText, productCodes, action.Id));
		}

		public (FailedPaymentReason, CanPayFromBalanceOperation) CreatePayFromBalanceOperation(IPaymentBalanceInfo balanceInfo,
			PaymentLimit limit, bool ignoreBalance, bool needVerifyGuest, bool sendCustomNotification,
			WalletNotificationType walletNotificationType, int exchangeRate, string smsTemplate, bool sendCustomPush,
			Guid? pushEndpointId, string pushTemplate)
		{
			// The limit is what the host may take; the balance must cover some of it unless it may go negative.
			var reason = !ignoreBalance && balanceInfo.Balance <= 0 ? FailedPaymentReason.InsufficientBalance
				: limit.Sum <= 0 ? FailedPaymentReason.LimitExceeded : FailedPaymentReason.None;
			if (reason != FailedPaymentReason.None)
			{
				context.Log.InfoFormat("{0}no payment from {1} (balance {2}, limit {3}): {4}.", LogPrefix, balanceInfo.Id, balanceInfo.Balance, limit, reason);
				return (reason, null);
			}
			return (reason, UpdateMarketingCampaignInfo(new CanPayFromBalanceOperation(balanceInfo.Wallet, balanceInfo.Id, balanceInfo.Balance,
				limit, ignoreBalance, context.IsOffline, limit.GetPaidItems(), action.Id, needVerifyGuest, sendCustomNotification,
				walletNotificationType, smsTemplate, sendCustomPush, pushEndpointId, pushTemplate, exchangeRate)));
		}
	}
}
