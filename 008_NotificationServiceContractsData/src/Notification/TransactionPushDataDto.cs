/*
 * Payload of a push notification about a transaction, mapped to camelCase JSON keys; it ties the
 * notice to an organization and a customer and carries the notification and transaction kinds as
 * free text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NotificationService.Contracts.Data.Notification
{
    [DataContract]
    public class TransactionPushDataDto
    {
        [DataMember]
        [JsonProperty("id")]
        public Guid? Id { get; set; }

        [DataMember]
        [JsonProperty("organizationId")]
        [Required]
        public Guid OrganizationId { get; set; }

        [DataMember]
        [JsonProperty("notificationType")]
        [Required]
        public string NotificationType { get; set; }

        [DataMember]
        [JsonProperty("customerId")]
        [Required]
        public Guid CustomerId { get; set; }

        [DataMember]
        [JsonProperty("transactionType")]
        [Required]
        public string TransactionType { get; set; }
        
        [DataMember]
        [JsonProperty("subscriptionPassword")]
        public string SubscriptionPassword { get; set; }

        /// <summary>
        /// Held as a string, so these attributes enforce no date format; any non-empty text passes
        /// Required.
        /// </summary>
        [DataMember]
        [JsonProperty("changedOn")]
        [Required]
        public string ChangedOn { get; set; }

        [DataMember]
        [JsonProperty("dieTime")]
        public DateTime? DieTime { get; set; }
    }
}
