using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Combo
{
    /// <summary>
    /// Расчитывает цены блюд в комбо используя новую цену для каждой категории.
    /// </summary>
    internal class ComboPriceCalculatorFixedPositionPrice : ComboPriceCalculator
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки акции, созданной на основе комбо.</param>
        /// <param name="minDenomination">Минимальный номинал округления цены в данной валюте</param>
        public ComboPriceCalculatorFixedPositionPrice(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination)
        {
        }

        protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice)
        {
            // PriceModificationQuantity is the price of one unit of a position.
            var fixedPrice = Settings.PriceModificationQuantity;

            // For example, a price of 300 with item amount 2 gives 600. For an absolute price this
            // becomes 300 * 2 / 2 = 300 per combo.
            return comboItems.ToDictionary(i => i.OrderItem,
                item => isAbsolutePrice 
                ? fixedPrice * item.OrderItem.Amount / amount 
                : fixedPrice * item.OrderItem.Amount);
        }
    }
}
