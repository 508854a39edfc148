/*
 * Reports which manual conditions are activated, both as a single string and through a lookup by
 * id.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public interface IManualConditionsContext
	{
		string ActivatedManualConditionsAsStr { get; }
		bool GetManualConditionActivated(Guid manualConditionId);
	}
}
