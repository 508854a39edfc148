using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NotificationService.Contracts.Data.Common
{
    /// <summary>
    /// Push request envelope; the payload is serialized under the "data" key, as in SmsRequest.
    /// </summary>
    [DataContract]
    public abstract class PushRequestDto<TData>
    {
        [DataMember]
        [JsonProperty("data")]
        [Required]
        public TData Data { get; set; }
    }
}
