namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A dynamic discount has no settings of its own: its sum comes with the order.
	/// </summary>
	public sealed class DynamicDiscountSettings : IActionConditionSettings
	{
	}
}
