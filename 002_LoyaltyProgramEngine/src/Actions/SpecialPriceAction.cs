/*
 * Gives the matching order item portions outside combos a special price, as fixed-sum discount
 * operations. The portions are filtered by the masks and may be narrowed to the cheapest or most
 * expensive by the binding's multiplier. GetDiscount gives each portion's raw discount, which is
 * rounded and clamped. Each chosen portion is then marked claimed, and the operations are merged
 * into one per order line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A special price for the products matching the masks (outside combos): a percent or a sum off,
	/// a fixed price, or no discount at all. The portions it takes keep that price: no later action
	/// discounts them.
	/// </summary>
	public class SpecialPriceAction : BaseAction<SpecialPriceSettings>, IAction, IOrderItemAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		public int Priority => InternalSettings.CurrentSettings.Priority;

		public IEnumerable<BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// With no masks nothing matches, so the action does nothing.
			if (settings.MaskItems == null || settings.MaskItems.Count == 0)
				return NoOperations;

			var items = context.OrderItems
				.Where(i => i.ComboInformation == null && settings.MaskItems.Any(m => m.MatchProductItem(i)))
				.Select(i => new SpecialPriceOrderItem(i));
			switch (settings.ProductsSelection)
			{
				case SpecialPriceProductsSelection.Cheapest:
					items = LoyaltyOrderItemHelper.GetCheapestProduct(factory.Multiplier, items);
					break;
				case SpecialPriceProductsSelection.MostExpensive:
					items = LoyaltyOrderItemHelper.GetMostExpensiveProduct(factory.Multiplier, items);
					break;
			}

			var suffix = settings.SpecialPriceType == SpecialPriceType.FixedPrice ? Resources.FixedPriceSuffix : null;
			var operations = new List<FixedSumDiscountOperation>();
			foreach (var item in items.ToList())
			{
				// For example, a fixed price of 30 on 2 units summing 100 gives 100 - 60 = 40 off.
				// A price of 60 gives -20, clamped to 0, so the price is never raised.
				var discount = Math.Max(0, Math.Min(item.Sum, context.Rounder.RoundNext(GetDiscount(settings, item))));
				// The portion is claimed even with a zero discount, so no later action discounts
				// it.
				item.OrderItem.Claimed = true;
				if (discount > 0)
					operations.Add(factory.CreateProductDiscountOperation(item.OrderItem, discount, suffix));
			}
			// Portions of the same line are merged into one operation.
			return factory.MergeByOrderItem(operations);
		}

		private static decimal GetDiscount(SpecialPriceSettings settings, SpecialPriceOrderItem item)
		{
			switch (settings.SpecialPriceType)
			{
				case SpecialPriceType.DiscountPercentage:
					return item.Sum * settings.Value / 100;
				case SpecialPriceType.DiscountSum:
					// The sum off is per unit, so it is multiplied by the amount.
					return settings.Value * item.OrderItem.Amount;
				case SpecialPriceType.FixedPrice:
					return item.Sum - settings.Value * item.OrderItem.Amount;
				default:
					return 0;
			}
		}
	}
}
