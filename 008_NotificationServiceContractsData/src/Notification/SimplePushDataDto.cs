/*
 * Payload of a simple push notification, mapped to camelCase JSON keys; identifiers and the expiry
 * time are optional and may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NotificationService.Contracts.Data.Notification
{
    public class SimplePushDataDto
    {
        [DataMember]
        [JsonProperty("id")]
        public Guid? Id { get; set; }

        [DataMember]
        [JsonProperty("customerId")]
        public Guid? CustomerId { get; set; }

        /// <summary>
        /// Null text or text shorter than four characters, such as "Hi", fails annotation
        /// validation.
        /// </summary>
        [DataMember]
        [JsonProperty("message")]
        [Required]
        [MinLength(4)]
        public string Message { get; set; }

        [DataMember]
        [JsonProperty("dieTime")]
        public DateTime? DieTime { get; set; }   // время жизни сообщения
    }
}
