namespace LoyaltyProgramEngine.Conditions
{
	/// <summary>
	/// A condition that is checked even after another condition of its binding failed.
	/// </summary>
	public interface IAlwaysCheckableCondition : ICondition
	{
	}
}
