namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// Scheduling for actions run at an hour, with a retry period after failure; both may be null.
	/// </summary>
	public interface ITimetableAction
	{
		/// <summary>
		/// The hour in which the action be performed
		/// </summary>
		int? ProcessingHour { get; }

		/// <summary>
		/// Period in days to wait for an attempt to perform the action again since the last performing failure
		/// </summary>
		int? RetryPeriod { get; }
	}
}
