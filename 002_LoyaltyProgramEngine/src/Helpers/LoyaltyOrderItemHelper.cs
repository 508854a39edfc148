/*
 * Selects order items for discount rules: the n cheapest or n most expensive special-price items
 * by Sum, and the modifiers attached to a given item.
 */
using System.Collections.Generic;
using System.Linq;

using LoyaltyProgramEngine.Context;
using static LoyaltyProgramEngine.Context.OrderItem;

using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Helpers
{
	internal class LoyaltyOrderItemHelper
	{
		/// <summary>
		/// Take returns fewer items when the input has fewer than multiplier, and nothing when
		/// multiplier is zero or negative. OrderBy is stable, so items with equal Sum keep their
		/// input order.
		/// </summary>
		public static IEnumerable<SpecialPriceOrderItem> GetCheapestProduct(int multiplier, IEnumerable<SpecialPriceOrderItem> items) =>
			items.OrderBy(i => i.Sum).Take(multiplier);

		public static IEnumerable<SpecialPriceOrderItem> GetMostExpensiveProduct(int multiplier, IEnumerable<SpecialPriceOrderItem> items) =>
			items.OrderByDescending(i => i.Sum).Take(multiplier);

		/// <summary>
		/// Matches only items whose ParentId equals the item's Id, so it finds direct children of
		/// type CommonModifier or Modifier and not modifiers nested below them.
		/// </summary>
		public static IList<LoyaltyOrderItem> GetAllPayModifiersByOrderItem(LoyaltyOrderItem forOrderItem,
			IEnumerable<LoyaltyOrderItem> orderItems)
		{
			return orderItems
				.Where(oi => oi.Type.In(OrderItemType.CommonModifier, OrderItemType.Modifier) && oi.ParentId == forOrderItem.Id)
				.ToList();
		}
	}
}
