using System;
using System.Collections.Generic;
using braratro.Rms.Common.Enums.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Minimal declaration of a combo's settings: the members <see cref="BaseComboAction"/> reads.
	/// </summary>
	public sealed class ComboActionSettings : IActionConditionSettings
	{
		public string Name { get; set; }

		public Guid? CategoryId { get; set; }

		public PriceModificationType PriceModificationType { get; set; }

		public IEnumerable<IComboGroup> Groups { get; set; }

		public int? LackingGroupsToSuggest { get; set; }
	}
}
