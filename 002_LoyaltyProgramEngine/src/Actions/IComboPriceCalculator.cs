/*
 * Checks items grouped by Guid against a combo and returns a price per OrderItem, reporting the
 * keys of incorrect groups through the out array.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions
{
    public interface IComboPriceCalculator
    {
        Dictionary<OrderItem, decimal> CheckAndGetPrices(Dictionary<Guid, OrderItem[]> comboGroups,
            out Guid[] incorrectGroups, bool isAbsolutePrice, string comboSize = null);
    }
}
