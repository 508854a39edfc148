/*
 * Read side for order conditions: the certificate, the order items and, for a given condition id,
 * its present-bonus actions as a read-only collection.
 */
using System;
using System.Collections.Generic;

using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Context
{
	public interface IOrderConditionContext : ILoyaltyContext, IBaseOrderContext
	{
		Certificate Certificate { get; }
		IList<LoyaltyOrderItem> OrderItems { get; }
		IReadOnlyCollection<IAction> GetPresentBonusActions(Guid conditionId);
	}
}
