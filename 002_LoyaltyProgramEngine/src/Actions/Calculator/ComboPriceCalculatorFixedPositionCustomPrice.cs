using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorFixedPositionCustomPrice : ComboPriceCalculator
	{
		public ComboPriceCalculatorFixedPositionCustomPrice(IComboActionSettings settings, decimal minDenomination, int decimalPartLength)
			: base(settings, minDenomination, decimalPartLength) { }

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice, string comboSize = null)
		{
			// Every item must have a non-empty SizeMap and a combo size, otherwise pricing throws
			// instead of falling back.
			return comboItems.ToDictionary(i => i.OrderItem, item =>
			{
				if (item.Origin.SizeMap == null)
					throw new InvalidOperationException("SizeMap cannot be null for combo product " + item.Origin.Mask);

				if (!item.Origin.SizeMap.Any())
					throw new InvalidOperationException("Empty SizeMap for combo product " + item.Origin.Mask);

				if (comboSize == null)
					throw new InvalidOperationException("ComboSize is not defined for " + item.Origin.Mask);

				// Точное совпадение реализации фикс. позиции и размера комбо
				var sizeMap = item.Origin.SizeMap.SingleOrDefault(map =>
					map.ProductSize != null
					&& map.ProductSize.Equals(item.OrderItem.Size, StringComparison.OrdinalIgnoreCase)
					&& map.ComboSize != null
					&& map.ComboSize.Equals(comboSize, StringComparison.OrdinalIgnoreCase));

				// Если у позиции размер не соответств. ни одному размеру комбо, то прайсим по условию "любой layacut".
				if (sizeMap == null)
					sizeMap = item.Origin.SizeMap.SingleOrDefault(map =>
						map.ComboSize != null && map.ComboSize.Equals(comboSize, StringComparison.OrdinalIgnoreCase) && map.ProductSize.IsNullOrWhiteSpace());

				// Если совсем пустая ячейка справочника то тоже прайсим по любому
				if (sizeMap == null)
					sizeMap = item.Origin.SizeMap.SingleOrDefault(map => map.ComboSize.IsNullOrWhiteSpace() && map.ProductSize.IsNullOrWhiteSpace());

				// When no SizeMap entry matches at any level, the item keeps its SumAfterDiscount, taken
				// here per unit. SingleOrDefault throws if two entries match at the same level.
				var price = sizeMap?.Price ?? item.OrderItem.SumAfterDiscount / item.OrderItem.Amount;

				// The map price is per unit, so it is multiplied by the item amount. With an
				// absolute price it is then divided by the combo amount.
				return isAbsolutePrice
					? price * item.OrderItem.Amount / amount
					: price * item.OrderItem.Amount;
			});
		}
	}
}
