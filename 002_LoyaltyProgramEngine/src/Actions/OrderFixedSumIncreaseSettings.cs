/*
 * Settings holding the order increase sum; ToString prints it as +50.
 */
namespace LoyaltyProgramEngine.Actions
{
	public sealed class OrderFixedSumIncreaseSettings : IActionConditionSettings
	{
		public decimal IncreaseSum { get; set; }

		public override string ToString() => $"+{IncreaseSum}";
	}
}
