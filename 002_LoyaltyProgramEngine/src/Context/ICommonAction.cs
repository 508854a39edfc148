using System.Collections.Generic;

using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Operations;


namespace LoyaltyProgramEngine.Context
{
	internal interface ICommonAction : IAction
	{
		/// <summary>
		/// Produces operations from a guest context, without order data.
		/// </summary>
		IEnumerable <BaseOperation> GetOperations(IGuestLoyaltyContext context, OperationFactory factory);
	}
}
