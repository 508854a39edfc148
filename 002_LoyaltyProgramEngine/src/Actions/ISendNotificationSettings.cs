/*
 * Settings carrying both notification and push options; ISendPushSettings holds push only.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface ISendNotificationSettings
    {
        SendNotificationsSettings Notifications { get; set; }
        SendPushSettings Push { get; set; }
    }
}
