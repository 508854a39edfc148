/*
 * Exposes the inherited autorecharge behaviour as an order-related action, so order processing can
 * request its operations.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using System.Collections.Generic;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class AutorechargeOrderAction : AutorechargeAction, IOrderRelatedAction, IAction
    {
        /// <summary>
        /// Builds nothing itself; the order context and factory go unchanged to the inherited
        /// GetOperations, whose result is returned as is.
        /// </summary>
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        {
            return GetOperations(context, factory);
        }
    }
    
}
