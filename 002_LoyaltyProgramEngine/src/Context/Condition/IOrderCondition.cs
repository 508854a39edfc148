/*
 * A condition checked against the order condition context, which carries order items and the
 * certificate, together with the campaign info.
 */
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface IOrderCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo);
	}
}
