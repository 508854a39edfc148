/*
 * Gathers order items into buckets by root item and sorts those buckets by total sum. A subclass
 * then picks one bucket, and only that bucket's items receive the percent ratio. Every other item
 * keeps its full SumAfterDiscount, divided by the combo amount when prices are absolute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal abstract class ComboPriceCalculatorOneProductDiscountPercent : ComboPriceCalculator
	{
		protected abstract IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems);

		protected ComboPriceCalculatorOneProductDiscountPercent(IComboActionSettings settings, decimal minDenomination, int decimalPartLength) :
			base(settings, minDenomination, decimalPartLength)
		{
		}

		protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount,
			bool isAbsolutePrice, string comboSize = null)
		{
			// ToArray materializes the chosen bucket once, so the per-item check does not re-run
			// the grouping.
			var specialItems = GetSpeciallyTreatedItem(comboItems.Select(i => i.OrderItem)).ToArray();
			var resultRatio = (100 - Settings.PriceModificationQuantity) / 100;

			return comboItems.ToDictionary(itemInCombo => itemInCombo.OrderItem,
				itemInCombo => itemInCombo.OrderItem.In(specialItems)
					? isAbsolutePrice
						? itemInCombo.OrderItem.SumAfterDiscount / amount * resultRatio
						: itemInCombo.OrderItem.SumAfterDiscount * resultRatio
					: isAbsolutePrice
						? itemInCombo.OrderItem.SumAfterDiscount / amount
						: itemInCombo.OrderItem.SumAfterDiscount);
		}

		protected IEnumerable<OrderItem> GetSpeciallyTreatedItem(IEnumerable<OrderItem> items)
		{
			var rootItems = new Dictionary<Guid, List<OrderItem>>();

			void AddItem(Guid id, OrderItem item)
			{
				rootItems.GetOrAdd(id, _ => new List<OrderItem>()).Add(item);
			}

			// Compound components that have a parent are filed under that parent's id; those
			// without a parent belong to no bucket.
			foreach (var grouping in items.Where(i => i.Type == OrderItem.OrderItemType.CompoundComponent && i.ParentId.HasValue).GroupBy(x => x.ParentId.Value))
			{
				foreach (var x in grouping)
				{
					AddItem(grouping.Key, x);
				}
			}

			// A modifier joins its parent's bucket, or its grandparent's bucket when the parent is
			// a nested compound component. A modifier whose parent is absent from the items is
			// dropped.
			foreach (var orderItem in items)
			{
				if (orderItem.IsModifier)
				{
					var i = items.FirstOrDefault(x => x.Id == orderItem.ParentId.Value);
					if (i != null)
					{
						if (i.Type == OrderItem.OrderItemType.CompoundComponent && i.ParentId.HasValue)
						{
							AddItem(i.ParentId.Value, orderItem);
						}
						else
						{
							AddItem(i.Id, orderItem);
						}
					}
				} else if (orderItem.Type != OrderItem.OrderItemType.CompoundComponent)
				{
					AddItem(orderItem.Id, orderItem);
				}
			}

			// Example: a pizza of 400 with a 50 modifier forms a bucket of 450 and a drink of 100
			// forms a bucket of 100. Sorted ascending, the drink bucket comes first.
			IEnumerable<IEnumerable<OrderItem>> sortedAscItems = rootItems
				.Select(kv => kv.Value)
				.OrderBy(il => il.Sum(i => i.SumAfterDiscount));

			return GetItem(sortedAscItems);
		}
	}
}
