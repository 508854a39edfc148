/*
 * Extension predicates decide whether SMS may be sent: a campaign allows it only through its
 * program's balance notification settings, and custom SMS also needs the settings' own custom
 * flag.
 */
using daldeZa.Misc;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions;
using Brarovo.Framework.Common;
using static daldeZa.Misc.InfoFormatter;
using static LoyaltyProgramEngine.Helpers.LoyaltyProgramLogsExtensions;

namespace LoyaltyProgramEngine.Helpers
{
    public static class LoyaltyProgramSmsExtensions
    {
        public static bool CanSendCustomSms(this ISendSmsSettings smsSettings, OperationFactory factory)
        {
            return factory.CampaignInfo.CanSendSms() && (smsSettings.Sms?.CanSendCustom ?? false);
        }

        public static bool CanSendSms(this MarketingCampaignInfo marketingCampaign)
        {
            // A null Program makes the whole chain null, which the ?? turns into false.
            return marketingCampaign.Program?.BalanceNotificationInfo.IsSendSms ?? false;
        }
    }
}
