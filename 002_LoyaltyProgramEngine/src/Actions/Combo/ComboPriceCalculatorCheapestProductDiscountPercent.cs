using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.Actions.Combo
{
    /// <summary>
    /// Расчитывает цены блюд в комбо основываясь на самом дешевом блюде.
    /// </summary>
    internal class ComboPriceCalculatorCheapestProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки акции, созданной на основе комбо.</param>
        /// <param name="minDenomination">Минимальный номинал округления цены в данной валюте</param>
        public ComboPriceCalculatorCheapestProductDiscountPercent(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination)
        {
        }

        /// <summary>
        /// Takes the first sequence passed in. Under the ascending order the parameter name states,
        /// this is the cheapest product's items. An empty sequence throws.
        /// </summary>
        protected override IEnumerable<Context.OrderItem> GetItem(IEnumerable<IEnumerable<Context.OrderItem>> sortedAscItems)
        {
            return sortedAscItems.First();
        }
    }
}
