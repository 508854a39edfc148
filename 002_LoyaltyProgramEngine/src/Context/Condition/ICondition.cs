/*
 * Shared base of the condition contracts: a settable Guid identity, settings and an integer
 * priority.
 */
using System;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface ICondition
	{
		Guid Id { get; set; }
		ICampaignItemSettings Settings { get; }
		int Priority { get; }
	}
}
