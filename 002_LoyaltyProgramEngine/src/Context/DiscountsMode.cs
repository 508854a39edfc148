using System;

namespace LoyaltyProgramEngine.Context
{
    // НЕ ИЗМЕНЯТЬ ЗАПИСИ, ШЛЮЗ ИСПОЛЬЗУЕТ ИХ И ФИКСИРОВАННЫЕ ЗНАЧЕНИЯ
    [Flags]
    public enum DiscountsMode
    {
        None            = 0,
        /// <summary>
        /// Flags combine by OR, for example FixDiscounts | IgnoreDiscounts = 5. None means no flag
        /// is set.
        /// </summary>
        FixDiscounts    = 1,
        UnfixDiscounts  = 2,
        IgnoreDiscounts = 4
    }
}
