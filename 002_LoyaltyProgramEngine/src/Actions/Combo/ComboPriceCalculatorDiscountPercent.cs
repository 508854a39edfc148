using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Combo
{
    /// <summary>
    /// Расчитывает новые цены в комбо используя PriceModificationQuantity, как процент скидки.
    /// </summary>
    internal class ComboPriceCalculatorDiscountPercent : ComboPriceCalculator
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки акции, созданной на основе комбо.</param>
        /// <param name="minDenomination">Минимальный номинал округления цены в данной валюте</param>
        public ComboPriceCalculatorDiscountPercent(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination)
        {
        }

        /// <summary>
        /// PriceModificationQuantity is a percent off.
        /// </summary>
        protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice)
        {
            // For example, 20 gives a ratio of 0.8, so a sum of 500 becomes 400.
            var resultRatio = (100 - Settings.PriceModificationQuantity) / 100;
            // For an absolute price the sum is divided by the combo quantity, giving a price per
            // combo. For example, 1000 / 2 * 0.8 = 400.
            return comboItems.ToDictionary(
                i => i.OrderItem,
                item => isAbsolutePrice 
                ? item.OrderItem.SumAfterDiscount / amount * resultRatio
                : item.OrderItem.SumAfterDiscount * resultRatio);
        }
    }
}
