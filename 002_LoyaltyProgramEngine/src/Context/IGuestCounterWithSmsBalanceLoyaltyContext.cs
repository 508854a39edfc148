/*
 * Joins the counter and notification contexts and adds intermediate SMS balance flags, a
 * transliteration flag, and a way to record how many messages were sent.
 */
namespace LoyaltyProgramEngine.Context
{
	public interface IGuestCounterWithSmsBalanceLoyaltyContext : IGuestCounterLoyaltyContext, IGuestExtendedNotificationsContext
	{
		bool IsIntermediateSmsBalanceEnough { get; }
		bool AllowIntermediateBalanceEvaluation { get; }
		bool UseTranslit { get; }
		void AddIntermediateSmsSent(int sentCount);
	}
}
