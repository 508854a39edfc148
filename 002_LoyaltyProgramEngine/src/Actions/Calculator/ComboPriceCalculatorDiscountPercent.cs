/*
 * Applies the same percent discount to every combo item's SumAfterDiscount.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorDiscountPercent : ComboPriceCalculator
	{
		public ComboPriceCalculatorDiscountPercent(IComboActionSettings settings, decimal minDenomination, int decimalPartLength) :
			base(settings, minDenomination, decimalPartLength)
		{
		}

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems,
			decimal amount, bool isAbsolutePrice, string comboSize = null)
		{
			// The ratio keeps the share that is not discounted.
			var resultRatio = (100 - Settings.PriceModificationQuantity) / 100;

			// For absolute prices, each item's sum is divided by the combo amount first, which
			// gives a price per combo.
			return comboItems.ToDictionary(i => i.OrderItem,
				item => isAbsolutePrice
					? item.OrderItem.SumAfterDiscount / amount * resultRatio
					: item.OrderItem.SumAfterDiscount * resultRatio);
		}
	}
}
