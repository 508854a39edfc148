/*
 * Delivery states of a message, serialized as data-contract enum members; an unset field holds 0,
 * which is Unknown.
 */
using System.Runtime.Serialization;

namespace NotificationService.Contracts.Data.Common
{
    /// <summary>
    /// Состояние отправки сообщения
    /// </summary>
    [DataContract]
    public enum SendResult
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Queued = 1,

        [EnumMember]
        Sent = 2,

        [EnumMember]
        Delivered = 3,

        [EnumMember]
        Failed = 4
    }
}
