/*
 * Holds a push action's configurable values: the target subscription, message text, lifetime,
 * sending hour and an optional retry period.
 */
using System;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    public class SendPushActionSettings : IActionConditionSettings
    {
        public Guid? PushSubscriptionId { get; set; }

        public string PushText { get; set; }

        public TimeSpan PushTtl { get; set; }

        public int SendingHour { get; set; }

        /// <summary>
        /// This is nullable, so a missing period stays distinct from zero.
        /// </summary>
        public int? RetryPeriod { get; set; }
    }
}
