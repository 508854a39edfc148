/*
 * An action that supplies a Razor template, which ILoyaltyEnginePrintService can preview.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface IRazorTemplateAction : Context.Action.IAction
    {
        string GetRazorTemplate();
    }
}
