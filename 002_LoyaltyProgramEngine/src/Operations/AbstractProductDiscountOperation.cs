/*
 * Adds the product side of a discount: the order item, the amount and a comment. It also sets
 * MarketingCampaignId at construction, which UpdateMarketingCampaignInfo may later overwrite.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class AbstractProductDiscountOperation : AbstractBaseDiscountOperation
    {
        private string comment;

        protected AbstractProductDiscountOperation(
            Guid? orderItemId,
            string comment,
            Guid marketingCampaignId,
            decimal discountSum,
            decimal amount,
            Guid? guestId,
            Guid orderId,
            Guid actionId)
            : base(discountSum, guestId, orderId, actionId)
        {
            OrderItemId = orderItemId;
            this.comment = comment;
            MarketingCampaignId = marketingCampaignId;
            Amount = amount;
        }

        public Guid? OrderItemId { get; private set; }

        public decimal Amount { get; private set; }

        /// <summary>
        /// Comment reads and writes the private comment field instead of the base auto-property, so
        /// the constructor's value is what Comment returns.
        /// </summary>
        public override string Comment
        {
            get { return comment; }
            protected set { comment = value; }
        }

        public override string ToString() => $"{base.ToString()}, orderItemId {OrderItemId}";
    }
}
