using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    /// <summary>
    /// Одна логическая сущность в составе заказа.
    /// Например одна позиция в заказе, или группа позиций со своими модификаторами, оплаченная одним платежом
    /// </summary>
    public interface IOrderUnit
    {
        /// <summary>
        /// A unit may group several items, so Id identifies the unit, not one item.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Сумма блюд единицы 
        /// </summary>
        decimal OriginalSum { get; }

        bool IsSatisfies(IComboGroup group);

        /// <summary>
        /// comboSize defaults to null, as in IComboProduct.IsSatisfies.
        /// </summary>
        bool IsSatisfies(IComboProduct product, string comboSize = null);

        /// <summary>
        /// Возвращает элементы, которые должны учавствовать в расчетах рассчёте.
        /// </summary>
        List<OrderItem> GetItemsForCalculator();
    }
}
