/*
 * A guest counter context that also tracks an intermediate SMS balance and records how many SMS
 * were sent against it.
 */
namespace LoyaltyProgramEngine.Conditions
{
	public interface IGuestCounterWithSmsBalanceLoyaltyContext : IGuestCounterLoyaltyContext
	{
		bool IsIntermediateSmsBalanceEnough { get; }

		bool AllowIntermediateBalanceEvaluation { get; }
		bool UseTranslit { get; }

		void AddIntermediateSmsSent(int sentCount);
	}
}
