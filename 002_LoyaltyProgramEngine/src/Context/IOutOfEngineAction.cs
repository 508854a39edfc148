/*
 * An action that yields exactly one operation from an order context, without a factory.
 */
using LoyaltyProgramEngine.Operations;


namespace LoyaltyProgramEngine.Context
{
	internal interface IOutOfEngineAction
	{
		BaseOperation GetOperation(IOrderActionContext context);
	}
}
