/*
 * Payload of an SMS send request, mapped to camelCase JSON keys; provider, address and subject are
 * required, while sender, the transliteration flag and expiry are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NotificationService.Contracts.Data.Notification
{
    public class SmsDataDto
    {
        /// <summary>
        /// Exposed as MessageId in code but read and written under the JSON key "id".
        /// </summary>
        [DataMember]
        [JsonProperty("id")]
        public Guid? MessageId { get; set; }

        [DataMember]
        [JsonProperty("provider")]
        [Required]
        public string Provider { get; set; }

        [DataMember]
        [JsonProperty("sender")]
        public string Sender { get; set; }

        [DataMember]
        [JsonProperty("address")]
        [Required]
        public string Address { get; set; }

        [DataMember]
        [JsonProperty("subject")]
        [Required]
        public string Subject { get; set; }

        /// <summary>
        /// Non-nullable, so an absent "translit" key leaves it false.
        /// </summary>
        [DataMember]
        [JsonProperty("translit")]
        public bool Translit { get; set; }
        
        [DataMember]
        [JsonProperty("dieTime")]
        public DateTime? DieTime { get; set; }
    }
}
