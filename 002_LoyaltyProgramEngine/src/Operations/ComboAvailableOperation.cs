/*
 * An operation that offers a combo built from the given groups at a price, with its price
 * modification type and optional external code, kitchen tag and sizes. The constructor fills the
 * core data. The dates, active flag, lacking groups to suggest, modifier inclusion and category
 * can be set afterward, and they start as null or false.
 */
#region

using System;

using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Helpers;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class ComboAvailableOperation : BaseActionOperation, IMarketingCampaignOperation
	{
		public ComboAvailableOperation(string name, Guid? category, IComboGroup[] groups,
			ComboPriceModificationType priceType, decimal price, Guid actionId, string? externalCode, string[] comboSizes, string? kitchenTag)
			: base(actionId)
		{
			Name = name;
			Category = category;
			PriceModificationType = priceType;
			Price = price;
			// The arrays are stored by reference, so later changes to the caller's groups or sizes
			// arrays show through this operation.
			Groups = groups;
			ExternalCode = externalCode;
			KitchenTag = kitchenTag;
			ComboSizes = comboSizes;
		}

		public override string Code => "AssembleCombo";

		public string Name { get; private set; }

		public Guid? Category { get; set; }

		public ComboPriceModificationType PriceModificationType { get; private set; }

		public decimal Price { get; private set; }

		public IComboGroup[] Groups { get; private set; }

		public DateTime? StartDate { get; set; }

		public DateTime? ExpirationDate { get; set; }

		public bool? IsActive { get; set; }

		public int? LackingGroupsToSuggest { get; set; }

		public override string Comment => BillComment;

		public bool IncludeModifiers { get; set; }

		public string? ExternalCode { get; set; }

		public string KitchenTag { get; }

		public string[] ComboSizes { get; set; }

		/// <summary>
		/// For FixedCustomPositionPrice the price is left out of the text. For example, "Offer
		/// combo 'Lunch' (FixedCustomPositionPrice)" or "Offer combo 'Lunch' for
		/// 9.90(FixedCustomPositionPrice)".
		/// </summary>
		public override string ToString() =>
			PriceModificationType == ComboPriceModificationType.FixedCustomPositionPrice
				? $"Offer combo '{Name}' ({PriceModificationType})"
				: $"Offer combo '{Name}' for {Price}({PriceModificationType})";
	}
}
