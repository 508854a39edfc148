using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Whole units pay whole items, the dearest unit first, so the guest's units buy the most. An item
	/// costs its units price; items that cost no unit or nothing cannot be paid in units.
	/// </summary>
	internal class MostExpensiveFirstPaymentStrategy : IDistributeIntegerPaymentStrategy
	{
		public PaymentLimit GetLimit(int totalAmount, ICollection<LoyaltyOrderItem> items)
		{
			var paid = new List<LoyaltyOrderItem>();
			var left = totalAmount;
			foreach (var item in GetPayable(items))
			{
				if (item.UnitsPrice > left)
					continue;
				paid.Add(item);
				left -= item.UnitsPrice;
			}
			return PaymentLimit.CreateIntegerLimit(paid);
		}

		/// <summary>
		/// The units of the items, taken in the same order, that the sum pays for whole.
		/// </summary>
		public int GetAmountByPaySum(IEnumerable<LoyaltyOrderItem> items, decimal paySum)
		{
			var amount = 0;
			foreach (var item in GetPayable(items))
			{
				if (item.SumForPayment > paySum)
					break;
				paySum -= item.SumForPayment;
				amount += item.UnitsPrice;
			}
			return amount;
		}

		private static IEnumerable<LoyaltyOrderItem> GetPayable(IEnumerable<LoyaltyOrderItem> items)
		{
			return items.Where(i => i.UnitsPrice > 0 && i.SumForPayment > 0).OrderByDescending(i => i.SumForPayment / i.UnitsPrice);
		}
	}
}
