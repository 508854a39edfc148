using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// What fills a combo group: products whose article (or category) matches <see cref="Mask"/>, or,
	/// for the Except types, those that do not match it.
	/// </summary>
	public sealed class ComboProduct : IComboProduct
	{
		/// <summary>
		/// Added to the combo price for this product (under a fixed combo price).
		/// </summary>
		public decimal? PriceModificationAmount { get; set; }

		public ComboProductType Type { get; set; }

		public string Size { get; set; }

		/// <summary>
		/// Masks of modifier articles the product may not carry.
		/// </summary>
		public string ForbiddenModifiers { get; set; }

		public string Mask { get; set; }

		public ComboSizeMapItem[] SizeMap { get; set; }

		/// <summary>
		/// A product mask is matched against the item's article; a category or group mask against its
		/// category, the only grouping an order item carries. A set <see cref="Size"/> must be the
		/// item's; in a combo of a given size, a product with a size map needs a cell for that size (or
		/// for any); and no modifier may match <see cref="ForbiddenModifiers"/>.
		/// </summary>
		public bool IsSatisfies(OrderItem item, IEnumerable<OrderItem> modifiers, string comboSize = null)
		{
			if (item == null || item.IsModifier)
				return false;
			var isExcept = Type >= ComboProductType.ExceptCategory;
			var type = isExcept ? Type - 3 : Type;
			var matches = WildcardHelper.WildcardsMatch(type == ComboProductType.Product ? item.ProductCode : item.ProductCategory, Mask);
			if (matches == isExcept)
				return false;
			if (!string.IsNullOrWhiteSpace(Size) && !SameSize(Size, item.Size))
				return false;
			if (comboSize != null && SizeMap != null && SizeMap.Length > 0
				&& !SizeMap.Any(m => string.IsNullOrWhiteSpace(m.ComboSize) || SameSize(m.ComboSize, comboSize)))
				return false;
			return modifiers == null || string.IsNullOrEmpty(ForbiddenModifiers)
				|| !modifiers.Any(m => WildcardHelper.WildcardsMatch(m.ProductCode, ForbiddenModifiers));
		}

		private static bool SameSize(string size, string other) =>
			other != null && string.Equals(size.Trim(), other.Trim(), StringComparison.OrdinalIgnoreCase);

		public override string ToString() => $"{Type}: {Mask}";
	}
}
