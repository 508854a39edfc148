/*
 * Holds a notification type and its text, and reports whether both are set well enough to send a
 * custom notification.
 */
using jalneLio.Common.Enums;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions
{
    public partial class SendNotificationSettings
    {
        /// <summary>
        /// The casts on the nulls pick which chained constructor overload runs; both of its
        /// arguments receive null.
        /// </summary>
        public SendNotificationSettings() : this((Dictionary<string, string>)null, (string)null) { }

        public static readonly string UseCustomNotificationKey = "UseCustomNotificationKey";
        public static readonly string CustomNotificationTextKey = "NotificationText";

        public WalletNotificationType CustomNotificationType { get; set; }
        public string Text { get; set; }

        public bool CanSendCustom
        {
            get
            {
                // For example, a valid type with Text null or "" gives false, and so does Unknown
                // with any text.
                return CustomNotificationType != WalletNotificationType.Unknown && !string.IsNullOrEmpty(Text);
            }
        }
    }
}
