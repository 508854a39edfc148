/*
 * Context for per-item actions: the order items and an integer multiplier computed from an
 * affected item, its new price and the action.
 */
using System.Collections.Generic;

using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Context
{
	public interface IOrderItemActionContext : IBaseOrderContext, ILoyaltyEngineContext
	{
		IList<LoyaltyOrderItem> OrderItems { get; }
		int CalcActionMultiplierWithDiscount(LoyaltyOrderItem affectedOrderItem, decimal newPrice, IAction action);
	}
}
