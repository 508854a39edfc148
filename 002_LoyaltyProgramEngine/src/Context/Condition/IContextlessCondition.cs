/*
 * A condition whose check takes no context or campaign argument, so it works only from its own
 * state.
 */
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface IContextlessCondition : ICondition
	{
		IConditionCheckResult CheckCondition();
	}
}
