/*
 * Represents one combo that the automatic picker assembled for the current order: it keys the
 * chosen groups by group id and gets a price calculator from the combo action. The discount and
 * the per-unit usage counts are computed lazily on first access. Computing the discount also sets
 * Size, so Size stays null until Discount has been read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker
{
	/// <summary>
	/// Комбо, подобранное автоподбором для данного состояния заказа
	/// </summary>
	public class AssembledCombo
	{
		private IComboAction ComboAction { get; }
		private IComboActionSettings ComboSettings { get; }

		private readonly Lazy<decimal> discount;
		private readonly Lazy<Dictionary<IOrderUnit, int>> itemsCounted;
		private IComboPriceCalculator PriceCalculator { get; }

		public Guid ActionId => ComboAction.Id;
		public string ComboName => ComboSettings.Name;
		public IReadOnlyDictionary<Guid, AssembledGroup> Groups { get; }
		public decimal Discount => discount.Value;
		public Dictionary<IOrderUnit, int> ItemsCounted => itemsCounted.Value;
		public string Code => ComboSettings.Code;
		public string KitchenTag => ComboSettings.KitchenTag;

		public string Size { get; private set; }

		public AssembledCombo(IComboAction combo, List<AssembledGroup> groups, decimal minDenomination, int decimalPartLength)
		{
			ComboAction = combo;
			ComboSettings = combo.Settings;
			// ToDictionary throws if two assembled groups share the same group id.
			Groups = groups.ToDictionary(x => x.Group.Id);
			PriceCalculator = ComboAction.GetPriceCalculator(minDenomination, decimalPartLength, ComboSettings);

			discount = new Lazy<decimal>(GetDiscount);
			itemsCounted = new Lazy<Dictionary<IOrderUnit, int>>(GetItemsCounted);
		}

		/// <summary>
		/// Counts how many groups each unit fills: if two groups are filled by the same unit, that
		/// unit maps to 2.
		/// </summary>
		private Dictionary<IOrderUnit, int> GetItemsCounted()
		{
			return Groups
				.Select(x => x.Value.Unit)
				.GroupBy(x => x)
				.ToDictionary(x => x.Key, x => x.Count());
		}

		/// <summary>
		/// The calculator's price sum is subtracted from the units' original sum: with originals
		/// 300 and 200 and combo prices summing to 400, Discount is 100.
		/// </summary>
		private decimal GetDiscount()
		{
			var resultSum = Groups.Sum(x => x.Value.Unit.OriginalSum);
			var sizes = ComboSettings.SizeScale?.Sizes;

			var discount = 0m;
			if (!sizes.IsNullOrEmpty())
			{
				// Sizes are tried in scale order, and the first size whose prices sum above zero
				// is kept. If none qualifies, the last size's sum is used and Size stays null.
				foreach (var size in sizes)
				{
					discount = PriceCalculator
						.CheckAndGetPrices(Groups.ToDictionary(x => x.Key, x => x.Value.Unit.GetItemsForCalculator().ToArray()),
							out _, true, size)
						.Sum(x => x.Value);

					if (discount > 0)
					{
						Size = size;
						break;
					}
				}
			}
			else
			{
				discount = PriceCalculator
					.CheckAndGetPrices(Groups.ToDictionary(x => x.Key, x => x.Value.Unit.GetItemsForCalculator().ToArray()),
						out _, true, null)
					.Sum(x => x.Value);
			}

			return resultSum - discount;
		}
	}
}
