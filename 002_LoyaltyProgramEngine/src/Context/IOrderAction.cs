using System.Collections.Generic;

using LoyaltyProgramEngine.Operations;


namespace LoyaltyProgramEngine.Context
{
	internal interface IOrderAction : IAction
	{
		/// <summary>
		/// Produces operations for a whole order.
		/// </summary>
		IEnumerable <BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory);
	}
}
