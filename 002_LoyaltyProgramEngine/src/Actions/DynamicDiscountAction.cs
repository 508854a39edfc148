using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A discount on the order of the sum the cashier entered when activating the campaign's manual
	/// condition (the order's dynamic discounts, by manual condition); the engine spreads it over the
	/// dishes.
	/// </summary>
	public class DynamicDiscountAction : BaseAction<DynamicDiscountSettings>, IAction, IOrderAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			var discounts = context.DynamicDiscounts;
			if (discounts == null)
				return NoOperations;
			var sum = factory.ActivatedManualConditionsIds.Where(discounts.ContainsKey).Sum(id => discounts[id]);
			return OrderFixedSumDiscountAction.DiscountOrder(context, factory, sum);
		}
	}
}
