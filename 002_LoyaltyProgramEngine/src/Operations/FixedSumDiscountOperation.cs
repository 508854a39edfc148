/*
 * A product discount of a fixed money amount on one order item. It keeps the organization so its
 * log text can format the sum with the organization's currency, decimal part length and minimum
 * denomination. Merge combines several such operations into one.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Properties;

using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class FixedSumDiscountOperation : AbstractProductDiscountOperation
	{
		public override string Code => "FixedSumDiscount";

		public override string GetLogText()
			=> string.Format
			(
				Resources.FixedSumDiscountOperationLog,
				DiscountSum.MoneyToString(currency, organization.DecimalPartLength, organization.MinimumDenomination)
			);

		/// <summary>
		/// The result's DiscountSum and Amount are the sums over the passed operations only, and
		/// this instance's values count only if it is passed too. For example, merging operations
		/// of 10 and 5 gives 15. All other fields, such as item, comment, campaign, guest, action
		/// and order, come from this instance. An empty argument list gives zero sums.
		/// </summary>
		public FixedSumDiscountOperation Merge(params FixedSumDiscountOperation[] operations)
		{
			if (!OrderItemId.HasValue)
				throw new InvalidOperationException("OrderItemId cannot be null for FixedSumDiscountOperation");

			return new FixedSumDiscountOperation
			(
				OrderItemId.Value,
				operations.Sum(o => o.DiscountSum),
				operations.Sum(o => o.Amount),
				Comment,
				MarketingCampaignId,
				organization,
				GuestId,
				ActionId,
				OrderId
			);
		}

		public FixedSumDiscountOperation(
			Guid orderItemId,
			decimal discount,
			decimal amount,
			[CanBeNull] string comment,
			Guid marketingCampaignId,
			Organization organization,
			Guid? guestId,
			Guid actionId,
			Guid orderId
		) : base(orderItemId, comment, marketingCampaignId, discount, amount, guestId, orderId, actionId)
		{
			// The currency is read from the organization once, at construction.
			currency = organization.Currency;
			this.organization = organization;
		}

		private readonly ICurrency currency;
		private readonly Organization organization;
	}
}
