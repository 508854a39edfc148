using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Combo
{
    /// <summary>
    /// Расчитывает цены блюд в комбо основываясь на самом дорогом блюде.
    /// </summary>
    internal class ComboPriceCalculatorMostExpensiveProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки акции, созданной на основе комбо.</param>
        /// <param name="minDenomination">Минимальный номинал округления цены в данной валюте</param>
        public ComboPriceCalculatorMostExpensiveProductDiscountPercent(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination)
        {
        }

        /// <summary>
        /// Takes the last sequence passed in. Under the ascending order the parameter name states,
        /// this is the most expensive product's items. An empty sequence throws.
        /// </summary>
        protected override IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems)
        {
            return sortedAscItems.Last();
        }
    }
}
