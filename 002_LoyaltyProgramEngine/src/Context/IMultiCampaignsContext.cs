/*
 * Adds the list of campaigns that worked; the cln alias stands for System.Collections.Generic.
 */
using cln = System.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
	public interface IMultiCampaignsContext : ILoyaltyContext
	{
		cln.IList<MarketingCampaignInfo> WorkedMarketingCampaigns { get; }
	}
}
