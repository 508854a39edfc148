/*
 * Binding of checked conditions to an action: an id, the campaign, a multiplier, a happy-hour flag
 * with the set of matching order items, the ids of activated manual conditions, and text
 * describing the checks.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.EngineBase
{
	public interface ICheckedActionConditionsBinding
	{
		Guid Id { get; }
		string GetCheckResultsDescription();
		bool HasHappyHourOrderItemCondition { get; }
		MarketingCampaignInfo CampaignInfo { get; }
		int Multiplier { get; }
		ISet<Guid> HappyHourSatisfiedOrderItems { get; }
		string Description { get; }
		Guid[] ActivatedManualConditionsIds { get; }
	}
}
