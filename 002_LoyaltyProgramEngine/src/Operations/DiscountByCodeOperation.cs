/*
 * An operation that applies a discount by code for an order and an optional guest. It sets the
 * marketing campaign id inherited from the base class, and GetLogText puts the code into a
 * localized log message.
 */
#region

using System;

using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Properties;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class DiscountByCodeOperation : BaseActionOperation, IMarketingCampaignOperation
	{
		public string DiscountCode { get; private set; }

		public Guid? GuestId { get; private set; }

		public Guid OrderId { get; private set; }

		public override string Code => "DiscountByCode";

		public override string Comment => BillComment;

		public DiscountByCodeOperation(string discountCode, Guid marketingCampaignId, Guid? guestId, Guid orderId,
			Guid actionId)
			: base(actionId)
		{
			DiscountCode = discountCode;
			GuestId = guestId;
			OrderId = orderId;
			// MarketingCampaignId belongs to the base class, so it is assigned here after the base
			// constructor runs.
			MarketingCampaignId = marketingCampaignId;
		}

		public string GetLogText() => string.Format(Resources.DiscountByCodeOperationLog, DiscountCode);
	}
}
