/*
 * Three overdraft modes; EnabledWithLimit is 0 and therefore the default value.
 */
namespace LoyaltyProgramEngine.Actions.Payment
{
    public enum OverdraftMode
    {
        EnabledWithLimit = 0,
        EnabledWithoutLimit = 1,
        EnableWithLastKnownBalanceSum = 2,
    }
}
