namespace LoyaltyProgramEngine.Conditions
{
	/// <summary>
	/// The plain result of checking a condition.
	/// </summary>
	public class ConditionCheckResult : IConditionCheckResult
	{
		public bool IsSatisfied { get; set; }

		public int? ActivationsCount { get; set; }

		public string LogFailReason { get; set; }

		public bool IgnoreForMultiplier { get; set; }

		public override string ToString() => IsSatisfied ? "satisfied" : $"not satisfied: {LogFailReason}";
	}
}
