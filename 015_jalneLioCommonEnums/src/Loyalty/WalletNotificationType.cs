namespace jalneLio.Common.Enums
{
    /// <summary>
    /// How the guest is told about a wallet operation.
    /// </summary>
    public enum WalletNotificationType
    {
        /// <summary>Not set in the settings; older settings decide by their "use custom" flag.</summary>
        NotSpecified = 0,
        Unknown = NotSpecified,
        NoNotification = 1,
        None = NoNotification,
        Sms = 2,
        Push = 3,
        SmsAndPush = 4
    }

    public static class WalletNotificationTypeExtensions
    {
        public static bool IsSendSms(this WalletNotificationType type)
        {
            return type == WalletNotificationType.Sms || type == WalletNotificationType.SmsAndPush;
        }

        /// <summary>
        /// Folds the old "send custom notification" flag into the type: a type that is not specified
        /// becomes an SMS when the flag is set and no notification otherwise; a set type stays.
        /// </summary>
        public static WalletNotificationType EvalWithFlag(this WalletNotificationType type, bool sendCustomNotification)
        {
            if (type != WalletNotificationType.NotSpecified)
                return type;
            return sendCustomNotification ? WalletNotificationType.Sms : WalletNotificationType.NoNotification;
        }
    }
}
