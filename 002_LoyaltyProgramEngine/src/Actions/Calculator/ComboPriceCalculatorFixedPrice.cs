/*
 * Brings the combo to a fixed total of the configured price times the amount, spreading the
 * reduction across items in proportion to their sums. Per-item price modifications stay on top of
 * that total.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorFixedPrice : ComboPriceCalculator
	{
		public ComboPriceCalculatorFixedPrice(IComboActionSettings settings, decimal minDenomination, int decimalPartLength) : base(settings, minDenomination, decimalPartLength)
		{
		}

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice, string comboSize = null)
		{
			var totalAmount = isAbsolutePrice ? decimal.One : amount;
			var orderItems = comboItems.Select(i => i.OrderItem).ToList();
			// Each modification counts once per unit of its item.
			var modificators = comboItems.Sum(itemInCombo => itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault() * itemInCombo.OrderItem.Amount);
			var itemsBasePrice = orderItems.Sum(oi => oi.SumAfterDiscount);
			var itemsBasePriceWithAddedModifications = itemsBasePrice + modificators;

			// This guard returns the items' own sums unchanged instead of dividing by a zero base.
			if (itemsBasePriceWithAddedModifications == decimal.Zero || totalAmount == decimal.Zero)
				return comboItems.ToDictionary(itemInCombo => itemInCombo.OrderItem,
						itemInCombo => itemInCombo.OrderItem.SumAfterDiscount);

			// Example: items of 300 and 200 with a fixed price of 400 and amount 1 give a
			// reduction of 100. With shares 0.6 and 0.4, the prices become 240 and 160.
			var basicDiscountSum = itemsBasePrice - (Settings.PriceModificationQuantity * amount);

			var basicCalculatorFinalPrices = comboItems
				.ToDictionary(itemInCombo => itemInCombo.OrderItem,
					itemInCombo =>
					{
						// Сколько этот продукт добавил в общую стоимость
						var priceWithModification = itemInCombo.OrderItem.SumAfterDiscount + itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault()
							* itemInCombo.OrderItem.Amount;
						// Сколько продукт стоит доли от общей стоимости продуктов
						var basePriceRate = priceWithModification / itemsBasePriceWithAddedModifications;
						// A modification of 50 on the first item makes the shares 350/550 and
						// 200/550. The prices become about 286.36 and 163.64, totalling 450, which
						// is the fixed price plus the modification.
						return (priceWithModification - (basicDiscountSum * basePriceRate)) / (isAbsolutePrice ? amount : decimal.One);
					});
			return basicCalculatorFinalPrices;
		}
	}
}
