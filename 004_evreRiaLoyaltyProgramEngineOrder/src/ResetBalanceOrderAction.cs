/*
 * Makes the inherited balance-reset behaviour usable as an order-related action by routing order
 * requests to it.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class ResetBalanceOrderAction : ResetBalanceAction, IOrderRelatedAction, IAction
    {
        /// <summary>
        /// Delegates wholly to the inherited GetOperations, so reset rules live there and this
        /// wrapper adds no extra operations.
        /// </summary>
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        {
            return GetOperations(context, factory);
        }
    }
}
