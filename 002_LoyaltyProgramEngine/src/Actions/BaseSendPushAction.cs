/*
 * Ties the generic action base to push settings, adding no members of its own.
 */
namespace LoyaltyProgramEngine.Actions
{
    public class BaseSendPushAction : BaseAction<SendPushActionSettings>
    {
    }
}
