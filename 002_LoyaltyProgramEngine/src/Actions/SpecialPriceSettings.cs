using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class SpecialPriceSettings : IActionConditionSettings
	{
		public SpecialPriceType SpecialPriceType { get; set; }

		/// <summary>
		/// The percent, the sum off a unit or the price of a unit, as <see cref="SpecialPriceType"/> says.
		/// </summary>
		public decimal Value { get; set; }

		public List<WildcardItem> MaskItems { get; set; } = new List<WildcardItem>();

		public SpecialPriceProductsSelection ProductsSelection { get; set; }

		/// <summary>
		/// Orders special prices among themselves (lower first).
		/// </summary>
		public int Priority { get; set; }

		public override string ToString() => $"{SpecialPriceType} {Value} ({ProductsSelection}) for {string.Join("; ", MaskItems ?? new List<WildcardItem>())}";
	}
}
