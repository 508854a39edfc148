/*
 * Builds the combo's operations for an order in three steps over one item list. First, combos
 * already made up in the order under this action get per-portion discounts that bring each line
 * down to its combo price. Next, the auto picker assembles further combos from unclaimed single
 * portions, and each one becomes an assemble operation. When neither step produced anything, a
 * suggestion of the combo follows. One price calculator, chosen by the price type, serves the
 * pricing here, the standalone price check and the auto picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.Calculator;
using LoyaltyProgramEngine.Actions.OrderUnit;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A combo. The combos made up in the order under this action (their items name the action as their
	/// combo source) are priced by the combo's price type, and their items are kept from later
	/// discounts. Out of the order's other whole portions the auto picker assembles the combos worth a
	/// discount and suggests them; while neither is there, the combo is offered if the order lacks no
	/// more than <see cref="IComboActionSettings.LackingGroupsToSuggest"/> of its groups.
	/// </summary>
	public class ComboAction : BaseComboAction, IComboAction, IAction, IOrderItemAction, IChangeOrderSumAction
	{
		public bool ChangesOrderSum => true;

		IComboActionSettings IComboAction.Settings => InternalSettings.CurrentSettings;

		public IEnumerable<BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Without groups nothing is priced, assembled or suggested.
			if (settings.Groups == null || settings.Groups.Count == 0)
				return NoOperations;

			var items = context.OrderItems;
			var operations = new List<BaseOperation>();
			// Items whose combo information names this action as its source; grouping them by
			// ComboId prices each made-up combo on its own.
			var comboItems = items.Where(i => i.ComboInformation?.ComboSourceId == Id).ToList();
			foreach (var combo in comboItems.GroupBy(i => i.ComboInformation.ComboId))
				operations.AddRange(PriceCombo(combo.ToList(), items, context, factory));

			// Free units are single (Amount 1) product portions that are outside any combo and not
			// already claimed.
			var free = items
				.Where(i => !i.Claimed && i.ComboInformation == null && i.Type == OrderItem.OrderItemType.ProductItem && i.Amount == 1)
				.Select(i => new OrderItemUnit(i, items, settings))
				.ToList();
			var picked = new AutoComboPicker.AutoComboPicker(context.Organization.MinimumDenomination, context.Organization.DecimalPartLength)
				.Pick(this, free);
			foreach (var assembled in picked.CombosPicked)
			{
				// Example: units originally at 300 and 200 with an assembly discount of 100 give a
				// combo price of 400.
				var price = assembled.Groups.Values.Sum(g => g.Unit.OriginalSum) - assembled.Discount;
				operations.Add(factory.UpdateMarketingCampaignInfo(new AssembleComboOperation(Name, settings.PriceModificationType, price, Id,
					assembled.Size, settings.Code, settings.KitchenTag)
				{
					Groups = assembled.Groups.Values.ToDictionary(g => g.Group, g => (Guid?)((OrderItemUnit)g.Unit).Portion.SourceItemId)
				}));
			}

			if (comboItems.Count == 0 && picked.CombosPicked.Count == 0)
			{
				// Counts the groups that no free unit can fill. Example: three groups with only
				// one fillable give 2, which is suggested under a LackingGroupsToSuggest of 2 or
				// more but not of 1; a null limit always suggests.
				var lacking = settings.Groups.Count(g => !free.Any(u => u.IsSatisfies(g)));
				if (lacking <= (settings.LackingGroupsToSuggest ?? int.MaxValue))
				{
					operations.Add(factory.UpdateMarketingCampaignInfo(new ComboAvailableOperation(Name, CategoryId, settings.Groups.ToArray<IComboGroup>(),
						settings.PriceModificationType, settings.PriceModificationQuantity, Id, settings.Code, settings.SizeScale?.Sizes?.ToArray(), settings.KitchenTag)
					{
						LackingGroupsToSuggest = settings.LackingGroupsToSuggest,
						IncludeModifiers = settings.IncludeModifiers
					}));
				}
			}
			return operations;
		}

		/// <summary>
		/// Prices one combo of the order: each of its lines gets the difference between its sum and its
		/// combo price as a discount, spread over the line's portions, which no later action takes. A
		/// combo filled wrongly is left as it is.
		/// </summary>
		private IEnumerable<BaseOperation> PriceCombo(IList<LoyaltyOrderItem> comboPortions, IList<LoyaltyOrderItem> items,
			IOrderItemActionContext context, OperationFactory factory)
		{
			// The combo's portions plus their modifiers, which carry no combo information and are
			// found by their parent's id.
			var portions = comboPortions
				.Concat(items.Where(i => i.ComboInformation == null && i.SourceItem.IsModifier && comboPortions.Any(p => p.Id == i.ParentId)))
				.ToList();
			// Maps each source item to the combo group of its first portion; modifiers are absent
			// from this map and fall to their parent's group through ParentId.
			var groupOfItem = comboPortions.GroupBy(p => p.SourceItemId).ToDictionary(g => g.Key, g => g.First().ComboInformation.GroupId);
			var groups = portions.Select(p => p.SourceItem).Distinct()
				.GroupBy(s => groupOfItem.TryGetValue(s.Id, out var groupId) ? groupId : groupOfItem[s.ParentId.Value])
				.ToDictionary(g => g.Key, g => g.ToArray());
			// The combo's size is taken from its first portion; the list is never empty, since
			// GroupBy yields only non-empty groups.
			var size = comboPortions[0].ComboInformation.Size;

			var organization = context.Organization;
			var prices = GetPriceCalculator(organization.MinimumDenomination, organization.DecimalPartLength, InternalSettings.CurrentSettings)
				.CheckAndGetPrices(groups, out var incorrectGroups, false, size);
			// A wrongly filled combo returns before the claiming below, so its portions stay open
			// to later actions.
			if (incorrectGroups.Any())
			{
				context.Log.InfoFormat("{0}combo {1} is filled wrongly in groups {2}: not priced.", factory.LogPrefix,
					comboPortions[0].ComboInformation.ComboId, string.Join(", ", incorrectGroups.Distinct()));
				return NoOperations;
			}

			var rounder = new PriceRounder(organization.MinimumDenomination, 0);
			var operations = new List<FixedSumDiscountOperation>();
			foreach (var price in prices)
			{
				var linePortions = portions.Where(p => p.SourceItemId == price.Key.Id).ToList();
				var lineSum = linePortions.Sum(p => p.SumForDiscounts);
				// The line's total discount is its sum for discounts less its combo price; it is
				// negative when the combo price is higher.
				var discountLeft = lineSum - price.Value;
				for (var i = 0; i < linePortions.Count; i++)
				{
					var portion = linePortions[i];
					// Each portion but the last gets a rounded share in proportion to its sum
					// (equal shares when the line sums to zero), and the last takes what is left,
					// so the shares add up exactly. Example: portions of 200 and 100 with a combo
					// price of 240 leave 60, split into 40 once rounded and the remaining 20.
					var discount = i == linePortions.Count - 1
						? discountLeft
						: rounder.RoundNext(lineSum == 0 ? (lineSum - price.Value) / linePortions.Count : (lineSum - price.Value) * portion.SumForDiscounts / lineSum);
					discountLeft -= discount;
					if (discount != 0)
						operations.Add(factory.CreateProductDiscountOperation(portion, discount));
				}
			}
			portions.ForEach(p => p.Claimed = true);
			return factory.MergeByOrderItem(operations);
		}

		public CalculateComboPriceResult CalculateComboPrice(Dictionary<Guid, OrderItem[]> toDictionary, decimal minDenomination,
			int decimalPartLength, bool b, string requestComboSize)
		{
			var prices = GetPriceCalculator(minDenomination, decimalPartLength, InternalSettings.CurrentSettings)
				.CheckAndGetPrices(toDictionary, out var incorrectGroups, b, requestComboSize);
			// The total is the sum of the per-line prices, and each wrongly filled group is listed
			// once.
			var result = new CalculateComboPriceResult { Price = prices.Sum(p => p.Value) };
			result.IncorrectlyFilledGroups.AddRange(incorrectGroups.Distinct());
			return result;
		}

		public IComboPriceCalculator GetPriceCalculator(decimal minDenomination, int decimalPartLength, IComboActionSettings comboSettings)
		{
			switch (comboSettings.PriceModificationType)
			{
				case ComboPriceModificationType.FixedPrice:
					return new ComboPriceCalculatorFixedPrice(comboSettings, minDenomination, decimalPartLength);
				case ComboPriceModificationType.FixedPositionPrice:
					return new ComboPriceCalculatorFixedPositionPrice(comboSettings, minDenomination, decimalPartLength);
				case ComboPriceModificationType.CheapestProductDiscountPercent:
					return new ComboPriceCalculatorCheapestProductDiscountPercent(comboSettings, minDenomination, decimalPartLength);
				case ComboPriceModificationType.MostExpensiveProductDiscountPercent:
					return new ComboPriceCalculatorMostExpensiveProductDiscountPercent(comboSettings, minDenomination, decimalPartLength);
				case ComboPriceModificationType.DiscountPercent:
					return new ComboPriceCalculatorDiscountPercent(comboSettings, minDenomination, decimalPartLength);
				case ComboPriceModificationType.FixedCustomPositionPrice:
					return new ComboPriceCalculatorFixedPositionCustomPrice(comboSettings, minDenomination, decimalPartLength);
				// An unknown price type throws rather than pricing the combo.
				default:
					throw new ArgumentOutOfRangeException(nameof(comboSettings.PriceModificationType), comboSettings.PriceModificationType, null);
			}
		}

		public static bool Satisfies(IComboProduct product, OrderItem orderItem, IEnumerable<OrderItem> modifiers, string comboSize = null)
		{
			return product.IsSatisfies(orderItem, modifiers, comboSize);
		}

		/// <summary>
		/// How closely a product setting names what it matches: a product before a group before a
		/// category; the Except types come last.
		/// </summary>
		public static int GetProductSettingWeight(IComboProduct product)
		{
			switch (product.Type)
			{
				case ComboProductType.Product:
					return 3;
				case ComboProductType.Group:
					return 2;
				case ComboProductType.Category:
					return 1;
				default:
					return 0;
			}
		}
	}
}
