using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// An increase of the order by a sum, once for each time the campaign's conditions allow; the
	/// engine spreads it over the dishes.
	/// </summary>
	public class OrderFixedSumIncreaseAction : BaseAction<OrderFixedSumIncreaseSettings>, IAction, IOrderAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			var sum = InternalSettings.CurrentSettings.IncreaseSum * factory.Multiplier;
			if (sum <= 0)
				return NoOperations;
			return new[] { factory.CreateOrderFixedSumChangeOperation(sum) };
		}
	}
}
