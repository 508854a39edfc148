/*
 * Request and response shapes for querying the delivery status of a sent message by its
 * identifier.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NotificationService.Contracts.Data.Common;

namespace NotificationService.Contracts.Data
{
    [DataContract]
    public sealed class StatusRequest
    {
        /// <summary>
        /// Nullable, so an omitted "messageId" stays null and Required rejects it.
        /// </summary>
        [DataMember]
        [JsonProperty("messageId")]
        [Required]
        public Guid? MessageId { get; set; }
    }


    [DataContract]
    public sealed class StatusRequestResult
    {
        [DataMember]
        [JsonProperty("messageId")]
        [Required]
        public Guid MessageId { get; set; }

        /// <summary>
        /// Delivery status reported for the message whose id is returned alongside it.
        /// </summary>
        [DataMember]
        [JsonProperty("status")]
        [Required]
        public SendResult Status { get; set; }
    }
}
