/*
 * Carries the guest, optional subscription, text and lifetime for one push, and passes the action
 * id to the base constructor.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class SendPushOperation : BaseOperation
    {
        /// <summary>
        /// Stores the arguments unchanged and without checks, so subscriptionId may stay null.
        /// </summary>
        public SendPushOperation(Guid guestId, Guid? subscriptionId, string pushText, TimeSpan pushTtl, Guid actionId): base(actionId)
        {
            GuestId = guestId;
            SubscriptionId = subscriptionId;
            PushText = pushText;
            PushTtl = pushTtl;
        }

        public override string Code
        {
            // This is a fixed code, and every instance returns the same string.
            get { return "SendPush"; }
        }

        public Guid GuestId { get; }

        public string PushText { get; }

        public TimeSpan PushTtl { get; }

        public Guid? SubscriptionId { get; }


        public override string ToString()
        {
            // Appends ", send push to" and the guest id to the base text.
            return $"{base.ToString()}, send push to {GuestId}";
        }
    }
}
