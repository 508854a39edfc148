/*
 * Adds two nullable integer settings, a processing hour and a retry period, which timed actions
 * can leave unset.
 */
namespace LoyaltyProgramEngine.Context.Action
{
	public interface ITimetableAction
	{
		int? ProcessingHour { get; }
		int? RetryPeriod { get; }
	}
}
