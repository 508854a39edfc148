using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// A guest together with the counters of the guest and the guest's wallets.
	/// </summary>
	public interface IGuestCounterLoyaltyContext : IGuestLoyaltyContext, ICounterContext
	{
	}
}
