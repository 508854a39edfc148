using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A discount of a percent on each order line not taken by an earlier action (a combo, a gift, a
	/// special price), on what the line costs by then.
	/// </summary>
	public class OrderPercentDiscountAction : BaseAction<OrderPercentDiscountSettings>, IAction, IOrderAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			return ChangeItemsByPercent(context, factory, InternalSettings.CurrentSettings.DiscountPercent);
		}

		/// <summary>
		/// Changes the free lines by the percent (a positive percent lowers them, a negative one raises
		/// them), rounded as the order's sums are; a line never drops below zero.
		/// </summary>
		internal static IEnumerable<BaseOperation> ChangeItemsByPercent(IOrderActionContext context, OperationFactory factory, decimal percent)
		{
			if (percent == 0)
				return NoOperations;
			var operations = new List<FixedSumDiscountOperation>();
			foreach (var item in context.AvailableOrderItems.Where(i => i.SumForDiscounts > 0))
			{
				var discount = System.Math.Min(item.SumForDiscounts, context.Rounder.RoundNext(item.SumForDiscounts * percent / 100));
				if (discount != 0)
					operations.Add(factory.CreateProductDiscountOperation(item, discount));
			}
			return factory.MergeByOrderItem(operations);
		}
	}
}
