/*
 * A product discount that makes an order item free. All data goes to the base class, and the log
 * text shows the order item id, which can be null.
 */
using System;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class FreeProductOperation : AbstractProductDiscountOperation
	{
		public override string Code => "FreeProduct";

		public override string GetLogText() => string.Format(Resources.OperationFreeProductLog, OrderItemId);

		public FreeProductOperation(
			Guid? orderItemId,
			decimal discount,
			decimal amount,
			[CanBeNull] string comment,
			Guid marketingCampaignId,
			Guid? guestId,
			Guid orderId,
			Guid actionId)
			: base(orderItemId, comment, marketingCampaignId, discount, amount, guestId, orderId, actionId)
		{
		}
	}
}
