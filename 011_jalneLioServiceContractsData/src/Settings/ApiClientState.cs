/*
 * Data-contract enum marking an API client as allowed or banned; values serialize by name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [DataContract]
    public enum ApiClientState
    {
        [EnumMember]
        Allowed,
        [EnumMember]
        Banned,
    }
}
