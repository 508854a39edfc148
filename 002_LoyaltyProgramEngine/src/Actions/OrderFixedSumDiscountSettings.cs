/*
 * Settings holding the order discount sum; ToString prints it negated, as -50.
 */
namespace LoyaltyProgramEngine.Actions
{
	public sealed class OrderFixedSumDiscountSettings : IActionConditionSettings
	{
		public decimal DiscountSum { get; set; }

		public override string ToString() => $"-{DiscountSum}";
	}
}
