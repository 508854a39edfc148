/*
 * An action that supplies its own SMS template text.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface ICustomSmsAction : Context.Action.IAction
    {
        string GetSmsTemplate();
    }
}
