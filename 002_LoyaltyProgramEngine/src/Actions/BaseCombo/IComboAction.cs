/*
 * Describes a combo deal as data plus behaviour. IComboAction exposes its IComboActionSettings,
 * whose Groups each list IComboProduct entries. Each product decides through IsSatisfies whether
 * an order item with its modifiers fits, optionally for a given combo size. Pricing is either done
 * in one call by CalculateComboPrice or handed to an IComboPriceCalculator built by
 * GetPriceCalculator from the same rounding inputs and a settings object.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    public interface IComboAction
    {
        Guid Id { get; }

        IComboActionSettings Settings { get; }
        Guid? CategoryId { get; }
        string Name { get; }

        /// <summary>
        /// Takes order items keyed by Guid, the same shape IComboPriceCalculator.CheckAndGetPrices
        /// receives as its combo groups, plus the minimum denomination and decimal-part length that
        /// GetPriceCalculator also takes.
        /// </summary>
        CalculateComboPriceResult CalculateComboPrice(
            Dictionary<Guid, OrderItem[]> toDictionary, decimal minDenomination,
            int decimalPartLength, bool b, string requestComboSize);

        /// <summary>
        /// Receives its settings as a parameter, separate from the Settings property.
        /// </summary>
        IComboPriceCalculator GetPriceCalculator(decimal minDenomination, int decimalPartLength, IComboActionSettings comboSettings);
    }

    public interface IComboGroup
    {
        Guid Id { get; set; }
        string Name { get; set; }
        bool IsMainGroup { get; set; }
        IEnumerable<IComboProduct> Products { get; set; }
        string[] AvailableInSizes { get; set; }
    }

    public interface IComboProduct
    {
        decimal? PriceModificationAmount { get; set; }
        ComboProductType Type { get; set; }
        string Size { get; set; }
        string ForbiddenModifiers { get; set; }

        /// <summary>
        /// comboSize defaults to null, so callers that ignore sizes can omit it;
        /// IOrderUnit.IsSatisfies and CheckAndGetPrices take the same optional comboSize.
        /// </summary>
        bool IsSatisfies(OrderItem item, IEnumerable<OrderItem> modifiers, string comboSize = null);

        string Mask { get; set; }

        /// <summary>
        /// Сопоставление с размерами комбо.
        /// </summary>
        ComboSizeMapItem[] SizeMap { get; set; }
    }

    public interface IComboActionSettings
    {
        string Name { get; set; }
        Guid? CategoryId { get; set; }
        int? LackingGroupsToSuggest { get; set; }
        ComboPriceModificationType PriceModificationType { get; set; }
        decimal PriceModificationQuantity { get; set; }
        IEnumerable<IComboGroup> Groups { get; set; }
        bool IncludeModifiers { get; set; }
        ComboSizeScale SizeScale { get; set; }
        string Code { get; set; }
        string KitchenTag { get; set; }

        /// <summary>
        /// Определяет, будут ли данная акция учавствовать в расчёте в случае применения других скидок.
        /// Aкция не будет применена, если если применена скидка, у которой стоит флаг НеСоврместимаСАкциями и наоборот.
        /// </summary>
        bool IsDiscountsIncompatible { get; set; }
    }
}
