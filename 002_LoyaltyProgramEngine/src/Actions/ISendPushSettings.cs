/*
 * Settings carrying only push options, a subset of ISendNotificationSettings.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface ISendPushSettings
    {
        SendPushSettings Push { get; set; }
    }
}
