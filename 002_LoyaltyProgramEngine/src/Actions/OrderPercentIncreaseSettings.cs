namespace LoyaltyProgramEngine.Actions
{
	public sealed class OrderPercentIncreaseSettings : IActionConditionSettings
	{
		public decimal IncreasePercent { get; set; }

		/// <summary>
		/// Whether the increase is taken on the prices after the discounts (else before them).
		/// </summary>
		public bool CombineWithDiscounts { get; set; }

		public override string ToString() => $"+{IncreasePercent}%{(CombineWithDiscounts ? ", after discounts" : string.Empty)}";
	}
}
