/*
 * Ignores each item's own sum and prices every item at the configured fixed value times its
 * Amount. For example, a fixed value of 50 with Amount 2 gives 100, or 50 per combo when the combo
 * amount is 2 and prices are absolute.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorFixedPositionPrice : ComboPriceCalculator
	{
		public ComboPriceCalculatorFixedPositionPrice(IComboActionSettings settings, decimal minDenomination, int decimalPartLength)
			: base(settings, minDenomination, decimalPartLength) { }

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice, string comboSize = null)
		{
			var fixedPrice = Settings.PriceModificationQuantity;
			var discountFixedPositionPriceCalculator = comboItems.ToDictionary(i => i.OrderItem, item =>
			{
				return isAbsolutePrice
					? fixedPrice * item.OrderItem.Amount / amount
					: fixedPrice * item.OrderItem.Amount;
			});
			return discountFixedPositionPriceCalculator;
		}
	}
}
