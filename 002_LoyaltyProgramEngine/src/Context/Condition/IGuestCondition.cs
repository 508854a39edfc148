/*
 * A condition checked against the guest notifications context together with the campaign info,
 * returning a check result.
 */
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface IGuestCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IGuestExtendedNotificationsContext context, MarketingCampaignInfo campaignInfo);
	}
}
