using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
	/// <summary>
	/// At most a number of whole units, spread over the items by the strategy; no number means no limit.
	/// </summary>
	internal class IntegerSimplePaymentLimit : ISimplePaymentLimit
	{
		private readonly int? count;
		private readonly IDistributeIntegerPaymentStrategy strategy;

		public IntegerSimplePaymentLimit(int? count, IDistributeIntegerPaymentStrategy strategy)
		{
			this.count = count;
			this.strategy = strategy;
		}

		public PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems)
		{
			return strategy.GetLimit(count ?? allowedItems.Sum(i => i.UnitsPrice), allowedItems);
		}

		public override string ToString() => count?.ToString() ?? "no limit";
	}
}
