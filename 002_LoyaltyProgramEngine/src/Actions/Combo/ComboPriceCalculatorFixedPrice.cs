/*
 * Spreads a fixed combo price over the combo's items in proportion to each item's discounted sum
 * plus its setting's PriceModificationAmount times quantity.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Combo
{
    /// <summary>
    /// Расчитывает цены блюд в комбо основываясь на новой цене комбо.
    /// </summary>
    internal class ComboPriceCalculatorFixedPrice : ComboPriceCalculator
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки акции, созданной на основе комбо.</param>
        /// <param name="minDenomination">Минимальный номинал округления цены в данной валюте</param>
        public ComboPriceCalculatorFixedPrice(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination)
        {
        }

        protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice)
        {
            var comboPrice = isAbsolutePrice ? 1 : amount;
            var items = comboItems.Select(i => i.OrderItem).ToList();
            decimal allItemsModificatorSum = comboItems.Sum(itemInCombo => itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault() * itemInCombo.OrderItem.Amount);
            decimal basePSum = items.Sum(oi => oi.SumAfterDiscount);
            decimal itemsBasePriceWithAddedModifications = basePSum + allItemsModificatorSum;


            // Guards the division in the ratio step; when the weighted total is zero, or amount is
            // zero for non-absolute prices, items keep their current SumAfterDiscount.
            if (itemsBasePriceWithAddedModifications == 0 || comboPrice == 0)
            {
                return comboItems.ToDictionary(itemInCombo => itemInCombo.OrderItem, itemInCombo => itemInCombo.OrderItem.SumAfterDiscount);
            }
            
            // Total to remove: the current sums minus PriceModificationQuantity per combo times
            // amount.
            var basicDiscountSum = basePSum - Settings.PriceModificationQuantity * amount;

            return comboItems.ToDictionary(itemInCombo => itemInCombo.OrderItem,
                itemInCombo =>
                {
                    decimal baseItemSum = itemInCombo.OrderItem.SumAfterDiscount + itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault() * 
                    itemInCombo.OrderItem.Amount;
                    decimal baseItemSumRatio = baseItemSum / itemsBasePriceWithAddedModifications;
                    // Example with amount 1, no modification amounts and a target of 500: items of
                    // 300 and 700 give a discount of 500 and ratios of 0.3 and 0.7, so the prices
                    // are 150 and 350. With isAbsolutePrice the result is also divided by amount.
                    return (baseItemSum - basicDiscountSum * baseItemSumRatio) / (isAbsolutePrice ? amount : 1);
                });
        }
    }
}
