using System.Collections.Generic;

using LoyaltyProgramEngine.Operations;


namespace LoyaltyProgramEngine.Context
{
	internal interface IOrderItemAction : IAction
	{
		/// <summary>
		/// Produces operations from an order item context.
		/// </summary>
		IEnumerable <BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory);
	}
}
