using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// An increase of a percent on each order line not taken by an earlier action. Its priority puts
	/// it before the discounts, or, combined with them, after them.
	/// </summary>
	public class OrderPercentIncreaseAction : BaseAction<OrderPercentIncreaseSettings>, IAction, IOrderAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public bool CombineWithDiscounts => InternalSettings.CurrentSettings.CombineWithDiscounts;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			return OrderPercentDiscountAction.ChangeItemsByPercent(context, factory, -InternalSettings.CurrentSettings.IncreasePercent);
		}
	}
}
