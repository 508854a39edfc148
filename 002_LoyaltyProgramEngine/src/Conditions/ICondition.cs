/*
 * Base contract of every condition: an id, campaign item settings and a priority.
 */
using System;

namespace LoyaltyProgramEngine.Conditions
{
	public interface ICondition
	{
		Guid Id { get; set; }

		ICampaignItemSettings Settings { get; }

		int Priority { get; }
	}
}
