/*
 * Produces a BaseOperation from the order action context; it extends neither IAction nor
 * ICondition.
 */
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Context.Condition
{
	public interface IOutOfEngineAction
	{
		BaseOperation GetOperation(IOrderActionContext context);
	}
}
