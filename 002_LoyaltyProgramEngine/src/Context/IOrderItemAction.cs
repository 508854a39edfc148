/*
 * An action that produces operations for a single order item context using an OperationFactory.
 */
using System.Collections.Generic;

using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context.Action;


namespace LoyaltyProgramEngine.Context
{
	internal interface IOrderItemAction : IAction
	{
		IEnumerable <BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory);
	}
}
