/*
 * Applies the percent discount to the most expensive root item together with its components and
 * modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorMostExpensiveProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
	{
		public ComboPriceCalculatorMostExpensiveProductDiscountPercent(IComboActionSettings settings, decimal minDenomination,
			int decimalPartLength) : base(settings, minDenomination,
			decimalPartLength)
		{
		}

		protected override IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems)
		{
			// Buckets arrive sorted by ascending sum, so Last picks the priciest one; Last throws
			// if there are no buckets.
			return sortedAscItems.Last();
		}
	}
}
