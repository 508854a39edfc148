/*
 * Base for operations that notify the guest. It stores the notification type and text plus the
 * push and webhook settings, all read-only after construction.
 */
using jalneLio.Common.Enums;
using System;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class BaseOperationWithNotifications: BaseOperation
    {
        public WalletNotificationType WalletNotificationType { get; }

        public string WalletNotificationText { get; }

        public bool SendCustomPush { get; }

        public string WebHookText { get; }

        public Guid? PushEndpointId { get; }

        protected BaseOperationWithNotifications(Guid actionId, bool sendCustomNotification, WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomPush, string webHookText, Guid? pushEndpointId) : base(actionId)
        {
            // The stored type is the result of EvalWithFlag with sendCustomNotification, not the
            // raw argument, and the flag itself is not kept.
            WalletNotificationType = walletNotificationType.EvalWithFlag(sendCustomNotification);
            WalletNotificationText = walletNotificationText;
            SendCustomPush = sendCustomPush;
            WebHookText = webHookText;
            PushEndpointId = pushEndpointId;
        }
    }
}
