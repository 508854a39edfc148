/*
 * Owner kinds for a counter, guest or user wallet, as taken by GetDecimalCounterValue.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum CounterParentEntityType
    {
        Guest       = 0,
        UserWallet  = 1,
    }
}
