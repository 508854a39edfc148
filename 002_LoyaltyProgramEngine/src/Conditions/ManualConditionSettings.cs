namespace LoyaltyProgramEngine.Conditions
{
	public sealed class ManualConditionSettings : IActionConditionSettings
	{
		/// <summary>
		/// What the cashier sees of the condition.
		/// </summary>
		public string Caption { get; set; }

		public override string ToString() => Caption;
	}
}
