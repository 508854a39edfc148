using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A combo: its groups of products and how its price is made (<see cref="PriceModificationType"/>
	/// with <see cref="PriceModificationQuantity"/>: a price or a percent).
	/// </summary>
	public sealed class ComboActionSettings : IActionConditionSettings, IComboActionSettings
	{
		public string Name { get; set; }

		public Guid? CategoryId { get; set; }

		public int? LackingGroupsToSuggest { get; set; }

		public ComboPriceModificationType PriceModificationType { get; set; }

		public decimal PriceModificationQuantity { get; set; }

		/// <summary>
		/// Concrete groups, so that the stored JSON reads into them.
		/// </summary>
		public List<ComboGroup> Groups { get; set; } = new List<ComboGroup>();

		IEnumerable<IComboGroup> IComboActionSettings.Groups
		{
			get => Groups;
			set => Groups = value?.Cast<ComboGroup>().ToList();
		}

		public bool IncludeModifiers { get; set; }

		public ComboSizeScale SizeScale { get; set; }

		public string Code { get; set; }

		public string KitchenTag { get; set; }

		public bool IsDiscountsIncompatible { get; set; }

		public override string ToString() => $"{Name}: {PriceModificationType} {PriceModificationQuantity}, {Groups?.Count ?? 0} group(s)";
	}
}
