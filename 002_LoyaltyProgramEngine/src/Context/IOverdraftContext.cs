/*
 * Returns a nullable overdraft limit for a campaign, so a campaign may have no value at all.
 */
namespace LoyaltyProgramEngine.Context
{
	public interface IOverdraftContext
	{
		decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo);
	}
}
