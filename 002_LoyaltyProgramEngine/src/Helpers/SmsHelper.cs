/*
 * Extension methods deciding SMS permission: custom SMS needs both the campaign program's SMS flag
 * and the settings' own custom flag.
 */
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Helpers
{
    public static class SmsHelper
    {
        public static bool CanSendCustomSms(this ISendSmsSettings smsSettings, OperationFactory factory)
        {
            if (factory.CampaignInfo.CanSendSms())
            {
                // A missing Sms section counts as not allowed.
                return smsSettings.Sms?.CanSendCustom ?? false;
            }
            return false;
        }

        public static bool CanSendSms(this MarketingCampaignInfo marketingCampaign)
        {
            return marketingCampaign.Program?.IsSendSms ?? false;
        }
    }
}
