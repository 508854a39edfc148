using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    /// <summary>
    /// An action that an order event triggers: the order engine runs it on the order's context.
    /// </summary>
    public interface IOrderRelatedAction : IAction
    {
        IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory);
    }
}
