/*
 * Base for discount operations. It holds the discount sum, the order and an optional guest, and
 * CorrectDiscount can adjust the sum later. Each subclass supplies the log text that ToString puts
 * before the campaign name and action id.
 */
using LoyaltyProgramEngine.Exceptions;
using System;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class AbstractBaseDiscountOperation : BaseActionOperation, IDiscountOperation, IMarketingCampaignOperation
    {
        protected AbstractBaseDiscountOperation(decimal discountSum, Guid? guestId, Guid orderId, Guid actionId)
            : base(actionId)
        {
            DiscountSum = discountSum;
            GuestId = guestId;
            OrderId = orderId;
        }

        public decimal DiscountSum { get; protected set; }

        public Guid? GuestId { get; private set; }

        public Guid OrderId { get; private set; }
        
        public void CorrectDiscount(decimal correctiveSum)
        {
            // A correction that would leave the sum below zero is rejected and DiscountSum stays
            // as it was. For example, 100 with -30 gives 70, with -100 gives 0, and with -120 it
            // throws.
            if (correctiveSum + DiscountSum < 0)
            {
                throw new LoyaltyProgramEngineException("Incorrect corrective sum for discount operation: corrective {0}, discount sum {1}.", correctiveSum, DiscountSum);
            }

            DiscountSum += correctiveSum;
        }

        public abstract string GetLogText();

        public override string ToString() => $"{GetLogText()} ({MarketingCampaignName} - {ActionId}), to {GuestId?.ToString() ?? "anonymous guest"}";
	}
}
