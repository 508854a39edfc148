namespace LoyaltyProgramEngine
{
	/// <summary>
	/// The settings of an action or condition, read from its stored JSON.
	/// </summary>
	public interface IActionConditionSettings
	{
	}
}
