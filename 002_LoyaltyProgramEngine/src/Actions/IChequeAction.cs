/*
 * An action that supplies cheque templates for known guests and for anonymous ones.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface IChequeAction : Context.Action.IAction
    {
        string GetGuestChequeTemplate();
        string GetAnonymousChequeTemplate();
    }
}
