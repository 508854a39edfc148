/*
 * Push request envelope specialized to carry a SimplePushDataDto payload, adding no members of its
 * own.
 */
using System.Runtime.Serialization;
using NotificationService.Contracts.Data.Common;
using NotificationService.Contracts.Data.Notification;

namespace NotificationService.Contracts.Data
{
    [DataContract]
    public sealed class SimplePushRequest : PushRequestDto<SimplePushDataDto>
    {
    }
}
