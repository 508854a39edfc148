/*
 * Context for actions applied to an order. It combines the engine, base order, counter and
 * overdraft contexts, and adds order items, refill operations, the sum paid by bonuses and a sink
 * for new operations.
 */
using System;
using System.Collections.Generic;

using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	public interface IOrderActionContext : ILoyaltyEngineContext, IBaseOrderContext, ICounterContext, IOverdraftContext
	{
		/// <summary>
		/// Same shape as the transactions operator method but with no order id, so the order comes
		/// from the context; holdSum is returned through the out parameter.
		/// </summary>
		decimal GetPayFromWalletTransactionsSumOrCount(ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum);
		IList<LoyaltyOrderItem> OrderItems { get; }
		/// <summary>
		/// Lets the context decide, for each pair of campaign and action, whether to apply that
		/// action.
		/// </summary>
		bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action);
		bool IsOrderItemActionStillActual(Guid actionId);
		/// <summary>
		/// Settable map from a Guid to the refill operations listed under it.
		/// </summary>
		IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }
		decimal SumPaidByBonuses { get; }
		void AddOperation(BaseOperation operation);
	}
}
