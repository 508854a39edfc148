/*
 * Wraps one order-line portion and its paid modifiers as engine OrderItem copies, for combo
 * matching and the calculators. The constructor converts the portion first, then each modifier
 * with the portion's id as its parent. It also decides once, from the combo settings, whether
 * modifier sums join OriginalSum. Matching is handed to the combo product, which is given the
 * portion item, its modifiers and an optional combo size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
	/// <summary>
	/// One portion of an order line (a loyalty order item) with its modifiers, as the calculators see
	/// it: items with the portion's current sums. The modifiers count in <see cref="OriginalSum"/> only
	/// where the combo prices them.
	/// </summary>
	public class OrderItemUnit : IOrderUnit
	{
		private readonly OrderItem item;
		private readonly List<OrderItem> modifiers;
		private readonly bool modifiersPriced;

		public OrderItemUnit(LoyaltyOrderItem portion, IEnumerable<LoyaltyOrderItem> orderItems, IComboActionSettings settings)
		{
			Portion = portion;
			item = ToOrderItem(portion, null);
			// Modifiers take the portion's id as parent, so the calculators can tie them back to
			// the portion.
			modifiers = LoyaltyOrderItemHelper.GetAllPayModifiersByOrderItem(portion, orderItems).Select(m => ToOrderItem(m, item.Id)).ToList();
			modifiersPriced = settings.IncludeModifiers && settings.PriceModificationType.NotIn(ComboPriceModificationType.FixedPositionPrice,
				ComboPriceModificationType.FixedPrice);
		}

		public LoyaltyOrderItem Portion { get; }

		public Guid Id => Portion.Id;

		public decimal OriginalSum => item.SumAfterDiscount + (modifiersPriced ? modifiers.Sum(m => m.SumAfterDiscount) : 0);

		/// <summary>
		/// A group matches when any of its products matches, with no combo size given.
		/// </summary>
		public bool IsSatisfies(IComboGroup group) => group.Products.Any(p => IsSatisfies(p));

		public bool IsSatisfies(IComboProduct product, string comboSize = null) => product.IsSatisfies(item, modifiers, comboSize);

		/// <summary>
		/// A new list on each call, the portion first and then its modifiers.
		/// </summary>
		public List<OrderItem> GetItemsForCalculator() => new[] { item }.Concat(modifiers).ToList();

		private static OrderItem ToOrderItem(LoyaltyOrderItem portion, Guid? parentId)
		{
			var source = portion.SourceItem;
			// Amount, sums and print time come from the portion; type, code, name, category, size
			// and comment come from its source item.
			return new OrderItem(source.Type, portion.Id, parentId, null, source.ProductCode, source.ProductName, source.ProductCategory,
				source.Size, portion.Amount, portion.SumForDiscounts, source.Comment, portion.PrintTime, portion.SumForPayment,
				portion.SumPayedByBonuses, portion.SumPayedByMoneyWallet, portion.IsSplitBill);
		}
	}
}
