/*
 * Applies the percent discount to the cheapest root item together with its components and
 * modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;
namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorCheapestProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
	{
		public ComboPriceCalculatorCheapestProductDiscountPercent(IComboActionSettings settings, decimal minDenomination, int decimalPartLength) : base(settings, minDenomination, decimalPartLength)
		{
		}

		/// <summary>
		/// Buckets arrive sorted by ascending sum, so First picks the cheapest one; First throws if
		/// there are no buckets.
		/// </summary>
		protected override IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems)
		{
			return sortedAscItems.First();
		}
	}
}
