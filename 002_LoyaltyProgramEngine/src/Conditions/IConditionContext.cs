/*
 * Declares condition variants that differ only in the context their CheckCondition receives: the
 * whole engine context, a guest context, a guest counter context, an order context, or none. Every
 * variant except the contextless one also takes the campaign info, and all of them return an
 * IConditionCheckResult.
 */
using System;
using LoyaltyProgramEngine.Context;


namespace LoyaltyProgramEngine.Conditions
{
	[Obsolete("Interface for conditions, based on specific properties of LoyaltyEngineContext, " +
		"which should be gradually moved to specific interfaces.")]
	public interface IContextCondition : ICondition
	{
		IConditionCheckResult CheckCondition(LoyaltyEngineContext context,
			MarketingCampaignInfo campaignInfo);
	}

	public interface IGuestCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IGuestLoyaltyContext context,
			MarketingCampaignInfo campaignInfo);
	}

	public interface IGuestCounterCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IGuestCounterLoyaltyContext context,
			MarketingCampaignInfo campaignInfo);
	}

	public interface IContextlessCondition : ICondition
	{
		IConditionCheckResult CheckCondition();
	}

	public interface IOrderCondition : ICondition
	{
		IConditionCheckResult CheckCondition(IOrderConditionContext context,
			MarketingCampaignInfo campaignInfo);
	}
}
