/*
 * Settings holding the order discount percent; ToString prints 10 as 10%.
 */
namespace LoyaltyProgramEngine.Actions
{
	public sealed class OrderPercentDiscountSettings : IActionConditionSettings
	{
		public decimal DiscountPercent { get; set; }

		public override string ToString() => $"{DiscountPercent}%";
	}
}
