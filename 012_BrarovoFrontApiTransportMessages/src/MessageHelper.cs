/*
 * Decides whether a queued message's time to live has run out by measuring its age from its
 * creation time against DateTime.UtcNow, returning the remaining milliseconds while it is still
 * live and logging warnings once it has expired.
 */
using Brarovo.Front.Api.Transport.Infrastructure;
using System;

namespace Brarovo.Front.Api.Transport.MessagesQueue
{
    public static class MessageHelper
    {
        public static (
            bool isExpired,
            int? remainedTimeToLiveMilliseconds)
            GetExpiration(this Message message)
        {
            // A message without an Expiration never expires and carries no remaining time.
            if (message.Expiration is null)
            {
                return (false, null);
            }

            // Expiration is treated as milliseconds. With Expiration 60000 and a message created
            // 45 s ago, this gives 15000; for one created 70 s ago, it gives -10000.
            var remainedTimeToLiveMilliseconds = message.Expiration.Value -
                                                 (DateTime.UtcNow - message.CreatedAtDateTime).TotalMilliseconds;

            // A result of exactly zero counts as expired; 0.4 passes, but the int cast truncates
            // it to 0.
            if (remainedTimeToLiveMilliseconds > 0)
            {
                return (false, (int) remainedTimeToLiveMilliseconds);
            }
            else
            {
                PluginContextEx.Log.Warn($"Message was created at utc: [{message.CreatedAtDateTime:G}], " +
                    $"current utc time: [{DateTime.UtcNow:G}], " +
                    $"expiration time: [{PluginContextEx.Config.SmsTimeToLive:m\\:ss} minutes].");
                PluginContextEx.Log.Warn($"Message [{message}] was expired.");

                return (true, null);
            }
        }
    }
}
