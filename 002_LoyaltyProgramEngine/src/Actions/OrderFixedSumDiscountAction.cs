using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A discount of a sum on the order, once for each time the campaign's conditions allow; the
	/// engine spreads it over the dishes.
	/// </summary>
	public class OrderFixedSumDiscountAction : BaseAction<OrderFixedSumDiscountSettings>, IAction, IOrderAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			return DiscountOrder(context, factory, InternalSettings.CurrentSettings.DiscountSum * factory.Multiplier);
		}

		/// <summary>
		/// The order's discount by the sum, no more than what the order still costs.
		/// </summary>
		internal static IEnumerable<BaseOperation> DiscountOrder(IOrderActionContext context, OperationFactory factory, decimal sum)
		{
			sum = Math.Min(sum, context.SumAfterDiscount);
			if (sum <= 0)
				return NoOperations;
			return new[] { factory.CreateOrderFixedSumChangeOperation(-sum) };
		}
	}
}
