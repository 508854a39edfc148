using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// The operations of the actions that change prices, the guest's category or send the guest a
	/// message.
	/// </summary>
	public partial class OperationFactory
	{
		/// <summary>
		/// The manual conditions of the binding (activated, as the binding was applied).
		/// </summary>
		public Guid[] ActivatedManualConditionsIds => binding.ActivatedManualConditionsIds;

		/// <summary>
		/// A discount (or, negative, an increase) on an order item portion: the portion's sums and the
		/// order's sum after discount change by it.
		/// </summary>
		public FixedSumDiscountOperation CreateProductDiscountOperation(LoyaltyOrderItem orderItem, decimal discount, string commentSuffix = null)
		{
			var operation = new FixedSumDiscountOperation(orderItem.SourceItemId, discount, orderItem.Amount,
				$"{CampaignInfo.Name} {commentSuffix}".Trim(), CampaignInfo.Id, context.Organization, GuestId, action.Id, OrderId);
			orderItem.SumForDiscounts -= discount;
			orderItem.SumForPayment = Math.Max(0, orderItem.SumForPayment - discount);
			if (context is IBaseOrderContext orderContext)
				orderContext.SumAfterDiscount -= discount;
			return UpdateMarketingCampaignInfo(operation);
		}

		/// <summary>
		/// One operation per order line out of those on its portions.
		/// </summary>
		public List<FixedSumDiscountOperation> MergeByOrderItem(IEnumerable<FixedSumDiscountOperation> operations)
		{
			return operations.GroupBy(o => o.OrderItemId)
				.Select(g => UpdateMarketingCampaignInfo(g.First().Merge(g.ToArray())))
				.ToList();
		}

		/// <summary>
		/// A change of the whole order's sum (negative: a discount), spread over the dishes when the
		/// result is made.
		/// </summary>
		public OrderFixedSumChangeOperation CreateOrderFixedSumChangeOperation(decimal changeSum)
		{
			var operation = new OrderFixedSumChangeOperation(changeSum, CampaignInfo.Id, context.Organization, GuestId, OrderId, action.Id)
			{
				BillComment = CampaignInfo.Name
			};
			if (context is IBaseOrderContext orderContext)
				orderContext.SumAfterDiscount += changeSum;
			return UpdateMarketingCampaignInfo(operation);
		}

		/// <summary>
		/// Gives the affected guest the category; none without that guest.
		/// </summary>
		public ChangeGuestCategoryOperation CreateSetGuestCategoryOperation(Guid guestCategoryId)
		{
			var guestId = AffectedGuestId;
			if (guestId == null)
				return null;
			return UpdateMarketingCampaignInfo(new ChangeGuestCategoryOperation(
				ChangeGuestCategoryOperation.ChangeCategoryMode.Add, guestCategoryId, guestId.Value, action.Id, AffectedGuest));
		}

		/// <summary>
		/// An SMS to the guest; none without a guest or a text.
		/// </summary>
		public SendSmsOperation CreateSendSmsOperation(string text, TimeSpan ttl)
		{
			if (GuestId == null || string.IsNullOrWhiteSpace(text))
				return null;
			return UpdateMarketingCampaignInfo(new SendSmsOperation(GuestId.Value, text, ttl, action.Id));
		}

		/// <summary>
		/// A push to the guest's subscription; none without a guest or a text.
		/// </summary>
		public SendPushOperation CreateSendPushOperation(Guid? subscriptionId, string text, TimeSpan ttl)
		{
			if (GuestId == null || string.IsNullOrWhiteSpace(text))
				return null;
			return UpdateMarketingCampaignInfo(new SendPushOperation(GuestId.Value, subscriptionId, text, ttl, action.Id));
		}
	}
}
