/*
 * An action that produces operations for an order context using the given OperationFactory.
 */
using System.Collections.Generic;

using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context.Action;


namespace LoyaltyProgramEngine.Context
{
	internal interface IOrderAction : IAction
	{
		IEnumerable <BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory);
	}
}
