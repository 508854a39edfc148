/*
 * An action that turns a guest loyalty context into operations, built through the given
 * OperationFactory.
 */
using System.Collections.Generic;

using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context.Action;


namespace LoyaltyProgramEngine.Context
{
	internal interface ICommonAction : IAction
	{
		IEnumerable <BaseOperation> GetOperations(IGuestLoyaltyContext context, OperationFactory factory);
	}
}
