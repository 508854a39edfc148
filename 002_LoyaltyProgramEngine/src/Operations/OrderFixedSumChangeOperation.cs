/*
 * A whole-order change by a fixed sum, stored as a discount. A positive changeSum raises the
 * order, and a negative one lowers it. The log message names an increase or a discount depending
 * on the sign.
 */
using System;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Properties;

using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class OrderFixedSumChangeOperation : AbstractBaseDiscountOperation
	{
		public override string Code => "OrderFixedSumDiscount";

		public override string Comment => BillComment;

		public override string GetLogText()
		{
			// A zero sum also takes this branch. For example, changeSum 50 gives DiscountSum -50
			// and an increase log of 50, while changeSum -100 gives DiscountSum 100 and a discount
			// log of 100.
			if (DiscountSum <= 0)
				return string.Format
				(
					Resources.FixedSumIncreaseOperationLog,
					(-DiscountSum).MoneyToString(currency, organization.DecimalPartLength, organization.MinimumDenomination)
				);
			return string.Format
			(
				Resources.FixedSumDiscountOperationLog,
				DiscountSum.MoneyToString(currency, organization.DecimalPartLength, organization.MinimumDenomination)
			);
		}

		public OrderFixedSumChangeOperation(
			decimal changeSum,
			Guid marketingCampaignId,
			Organization organization,
			Guid? guestId,
			Guid orderId,
			Guid actionId)
			: base(-changeSum, guestId, orderId, actionId)
		{
			currency = organization.Currency;
			// DiscountSum is set again here with the same negated value that was passed to the
			// base constructor.
			DiscountSum = -changeSum;
			MarketingCampaignId = marketingCampaignId;
			this.organization = organization;
		}

		private readonly ICurrency currency;
		private readonly Organization organization;
	}
}
