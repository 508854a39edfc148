/*
 * A condition checked against the guest counter context plus campaign info; it differs from the
 * guest condition only in the context type it takes.
 */
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface IGuestCounterCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IGuestCounterLoyaltyContext context, MarketingCampaignInfo campaignInfo);
	}
}
