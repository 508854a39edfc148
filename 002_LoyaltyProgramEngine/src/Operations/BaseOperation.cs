/*
 * Common base of every engine operation. It has an action id fixed at construction, a Code named
 * by each subclass, and a campaign id, campaign name and bill comment that stay publicly settable.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class BaseOperation
    {
        public abstract string Code { get; }

		public string MarketingCampaignName { get; set; }

        public Guid ActionId { get; private set; }

		public string BillComment { get; set; }

        public Guid MarketingCampaignId { get; set; }

		protected BaseOperation(Guid actionId)
		{
			ActionId = actionId;
		}

        public override string ToString() => $"{Code} ({MarketingCampaignName} - {ActionId})";

        /// <summary>
        /// Copies the id and the name together; the argument must be non-null.
        /// </summary>
        public void UpdateMarketingCampaignInfo(MarketingCampaignInfo marketingCampaignInfo)
        {
            MarketingCampaignId = marketingCampaignInfo.Id;
            MarketingCampaignName = marketingCampaignInfo.Name;
        }
    }
}
