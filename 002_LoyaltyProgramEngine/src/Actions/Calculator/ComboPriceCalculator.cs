/*
 * Checks the dishes chosen for a combo against its configured groups and, if all pass, has a
 * subclass price them and rounds the results. Each group must be present with the same
 * non-modifier quantity as the first entry of comboGroups, and each dish is paired with its
 * highest-weighted satisfying product setting. Any failure yields an empty dictionary, with the
 * rejected group ids in incorrectGroups; otherwise the abstract GetPrices prices the pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    /// <summary>
    /// Базовый класс для Калькуляторов скидаемой цены для комбо.
    /// </summary>
    internal abstract class ComboPriceCalculator : IComboPriceCalculator
    {
        protected readonly IComboActionSettings Settings;
        /// <summary>
        /// A positive value selects PriceRounder rounding at the end of CheckAndGetPrices; zero or
        /// less falls back to Math.Round with decimalPartLength places.
        /// </summary>
        private readonly decimal minDenomination;
        private readonly int decimalPartLength;

        protected ComboPriceCalculator(IComboActionSettings settings, decimal minDenomination, int decimalPartLength)
        {
            Settings = settings;
            this.minDenomination = minDenomination;
            this.decimalPartLength = decimalPartLength;
        }

        public Dictionary<OrderItem, decimal> CheckAndGetPrices(Dictionary<Guid, OrderItem[]> comboGroups, out Guid[] incorrectGroups, bool isAbsolutePrice, string comboSize = null)
        { 
            var incorrectGroupsIds = new List<Guid>();
            // Reference quantity: the non-modifier amount of whichever entry comboGroups
            // enumerates first, which every configured group must match. An empty comboGroups
            // makes First throw InvalidOperationException.
            var totalComboGroupAmount = comboGroups.First().Value.Where(i => !i.IsModifier).Sum(i => i.Amount);
            var comboItems = new List<OrderItemInCombo>();
            foreach (var group in Settings.Groups)
            {
                if (!comboGroups.ContainsKey(group.Id) || !comboGroups[group.Id].Any())
                {
                    incorrectGroupsIds.Add(group.Id);
                    continue;
                }

                var dishes = comboGroups[group.Id];
                var cookedDishes = dishes.Where(i => !i.IsModifier).ToArray();
                var totalAmount = cookedDishes.Sum(i => i.Amount); // вычисляем количество выбранных блюд
               

                // For example, two burgers in the reference group and one drink in this group give
                // 2 != 1, so this group is rejected.
                if (totalComboGroupAmount != totalAmount)
                {
                    incorrectGroupsIds.Add(group.Id);
                    continue;
                }


                foreach (var orderItem in cookedDishes)
                {
                    // Because && binds tighter than ||, this selects the dish's own modifiers plus
                    // every common modifier in the group; the query is re-run each time it is
                    // enumerated.
                    var modifiers =
                        dishes.Where(
                            moi => moi.Type == OrderItem.OrderItemType.Modifier && moi.ParentId == orderItem.Id ||
                                   moi.Type == OrderItem.OrderItemType.CommonModifier);
                    var satisfyingProductSettings = group.Products.Where(s => ComboAction.Satisfies(s, orderItem, modifiers, comboSize)).ToArray();
                    
                    // если подходящих продуктов не нашлось - комбо нет
                    if (!satisfyingProductSettings.Any())
                    {
                        // Only this dish is skipped and the loop goes on, so the same group id can
                        // be added more than once.
                        incorrectGroupsIds.Add(group.Id);
                        continue;
                    }

                    // опредеяем самую плохую комобу (заменяем продукты его аналогом)
                    var productSetting =
                        satisfyingProductSettings.OrderByDescending(ComboAction.GetProductSettingWeight).First();
                    comboItems.Add(new OrderItemInCombo(orderItem, productSetting));

                    // Modifiers are appended only when IncludeModifiers is set and NotIn returns
                    // true for the FixedPositionPrice and FixedPrice types.
                    if (!Settings.IncludeModifiers ||
                        !Settings.PriceModificationType.NotIn(ComboPriceModificationType.FixedPositionPrice,
                            ComboPriceModificationType.FixedPrice)) continue;

                    foreach (var modifier in modifiers)
                    {
                        // Common modifiers match every dish in the group, so this check keeps each
                        // modifier in comboItems once; a duplicate key would make the ToDictionary
                        // calls in GetPrices throw.
                        if (!comboItems.Select(i => i.OrderItem).Contains(modifier))
                        {
                            comboItems.Add(new OrderItemInCombo(modifier, productSetting));
                        }
                    }
                }
            }
            incorrectGroups = incorrectGroupsIds.ToArray();

            if (incorrectGroups.Any())
            {
                return new Dictionary<OrderItem, decimal>();
            }

            if (!comboItems.Any()) return new Dictionary<OrderItem, decimal>();

            // Every computed price is rounded with RoundNext to the currency's minimal
            // denomination, so the prices summed back may differ slightly from the target.
            // Without a denomination the prices are rounded to the currency's decimal places.
            var rounder = new PriceRounder(minDenomination, 0);
            // GetPrices receives the reference quantity as amount. Example with no denomination
            // and decimalPartLength 2: 12.345 becomes 12.34, since Math.Round on decimal rounds
            // halves to even.
            return
                GetPrices(comboItems, totalComboGroupAmount, isAbsolutePrice, comboSize)
                    .ToDictionary(kv => kv.Key, kv => minDenomination > 0 ? rounder.RoundNext(kv.Value) : Math.Round(kv.Value, decimalPartLength));
        }

        /// <summary>
        /// Получить цены блюд в скидаемом комбо.
        /// </summary>
        /// <param name="comboItems">Данные о блюдах в комбо.</param>
        /// <param name="isAbsolutePrice">Ключ, сигнализирующий, что данный комбо объект является AbsolutePrice</param>
        /// <returns>Новые цены блюд</returns>
        protected abstract Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice, string comboSize = null);

        /// <summary>
        /// Pairs a matched order item with the product setting it satisfied; modifiers carry their
        /// parent dish's setting, and FixedPrice reads Origin.PriceModificationAmount from it.
        /// </summary>
        protected class OrderItemInCombo
        {
            public OrderItemInCombo(OrderItem orderItem, IComboProduct origin)
            {
                OrderItem = orderItem;
                Origin = origin;
            }

            public OrderItem OrderItem { get; }

            public IComboProduct Origin { get; }
        }
    }
}
