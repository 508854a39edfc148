/*
 * Lists three sync modes, each an enum member, so a data-contract serializer exchanges them by
 * name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [DataContract]
    public enum PosSyncMode
    {
        [EnumMember]
        FullSync,
        [EnumMember]
        SyncVisitedGuests,
        [EnumMember]
        DoNotSync
    }
}
