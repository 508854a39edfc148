/*
 * Request envelope that wraps a single SMS payload under the JSON key "data"; a null payload fails
 * validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NotificationService.Contracts.Data.Notification;

namespace NotificationService.Contracts.Data
{
    [DataContract]
    public sealed class SmsRequest
    {
        [DataMember]
        [JsonProperty("data")]
        [Required]
        public SmsDataDto Data { get; set; }
    }
}
