using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
    /// <summary>
    /// Интерфейс для простого лимита, получаемого по отдельному параметру (например по времени или по проценту)
    /// </summary>
    internal interface ISimplePaymentLimit
    {
        /// <summary>
        /// Применить на коллекции товаров. 
        /// Услвия применения зависят от конкретной реализации
        /// </summary>
        /// <param name="allowedItems">Коллекция товаров для применения</param>
        PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems);
    }
}
