/*
 * Works out combo prices where a percentage discount falls only on items chosen by a subclass.
 * GetSpeciallyTreatedItem groups order items under their root product, so that compound components
 * and modifiers stay with it. It sorts those groups by their summed SumAfterDiscount, cheapest
 * first, and passes them to the abstract GetItem, which picks the items to discount. GetPrices
 * then scales those items by the discount ratio and leaves the others at SumAfterDiscount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Combo
{
	internal abstract class ComboPriceCalculatorOneProductDiscountPercent : ComboPriceCalculator
	{
		protected ComboPriceCalculatorOneProductDiscountPercent(ComboActionSettings settings, decimal minDenomination) : base(settings, minDenomination) { }

		#region ComboPriceCalculator

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice)
		{
			var specialItems = GetSpeciallyTreatedItem(comboItems.Select(i => i.OrderItem)).ToArray();

			var resultRatio = (100 - Settings.PriceModificationQuantity) / 100;
			// When isAbsolutePrice is set, each sum is divided by amount first. For example,
			// SumAfterDiscount 300 with amount 2 gives 150, times resultRatio for a chosen item.
			return comboItems.ToDictionary(itemInCombo => itemInCombo.OrderItem,
				itemInCombo =>
							 itemInCombo.OrderItem.In(specialItems)
							? isAbsolutePrice ?
							  itemInCombo.OrderItem.SumAfterDiscount / amount * resultRatio :
							  itemInCombo.OrderItem.SumAfterDiscount * resultRatio
							: isAbsolutePrice ?
							  itemInCombo.OrderItem.SumAfterDiscount / amount :
							  itemInCombo.OrderItem.SumAfterDiscount);
		}
		#endregion
		#region Private methods

		protected IEnumerable<OrderItem> GetSpeciallyTreatedItem(IEnumerable<OrderItem> items)
		{
			var rootItems = new Dictionary<Guid, List<OrderItem>>();

			void AddItem(Guid id, OrderItem item)
			{
				rootItems.GetOrAdd(id, _ => new List<OrderItem>()).Add(item);
			}

			// Compound components that have a parent are collected under the parent's id rather
			// than their own.
			foreach (var g in items.Where(i => i.Type == OrderItem.OrderItemType.CompoundComponent && i.ParentId.HasValue).GroupBy(x => x.ParentId.Value))
			{
				foreach (var o in g)
					AddItem(g.Key, o);
			}

			foreach (var orderItem in items)
			{
				if (orderItem.IsModifier)
				{
					// Reading ParentId.Value throws if a modifier has no ParentId. A parent
					// missing from items leaves the modifier out of every group.
					var parentItem = items.FirstOrDefault(x => x.Id == orderItem.ParentId.Value); //orderItem.ParentId must be set if and only if orderItem.IsModifier
					if (parentItem != null)
					{
						// A modifier on a compound component joins the component's root product,
						// so each group holds one whole dish.
						if (parentItem.Type == OrderItem.OrderItemType.CompoundComponent && parentItem.ParentId.HasValue)
							AddItem(parentItem.ParentId.Value, orderItem);
						else
							AddItem(parentItem.Id, orderItem);
					}

				}
				else if (orderItem.Type != OrderItem.OrderItemType.CompoundComponent)
				{
					AddItem(orderItem.Id, orderItem);
				}
			}
			// Ordering by the group total puts the cheapest root product first for GetItem.
			var sortedAscItems = rootItems.Select(kv => kv.Value)
				.OrderBy(il => il.Sum(i => i.SumAfterDiscount));
			
			return GetItem(sortedAscItems);
		}
		#endregion

		protected abstract IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems);
	}
}
