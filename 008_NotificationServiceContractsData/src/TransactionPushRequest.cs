/*
 * Push request envelope specialized to carry a TransactionPushDataDto payload; unlike
 * SimplePushRequest it is not sealed.
 */
using System.Runtime.Serialization;
using NotificationService.Contracts.Data.Common;
using NotificationService.Contracts.Data.Notification;

namespace NotificationService.Contracts.Data
{
    [DataContract]
    public class TransactionPushRequest : PushRequestDto<TransactionPushDataDto>
    {
    }
}
